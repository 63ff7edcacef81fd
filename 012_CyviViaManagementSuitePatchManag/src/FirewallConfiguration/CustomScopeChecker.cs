/*
 * Checks firewall address text: dotted IPv4 addresses, each optionally followed by a slash and
 * either a dotted subnet mask or a prefix length, singly or as a comma separated list. The
 * protected checks return resource keys, empty on success. The public wrappers turn a non-empty
 * key into a message through PatchResources.GetString, so callers test the result for an empty
 * string.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	public class CustomScopeChecker
	{
		protected bool ValidateIpAddress( string ipAddress )
		{
			string[] fields;

			fields = Regex.Split( ipAddress, "\\." );
			if( fields.Length != 4 )
			{
				return false;
			}

			try
			{
				foreach( string field in fields )
				{
					// Validate that the mask part is three or less characters with no leading zeros
					if( field.Length < 1 || field.Length > 3 )
					{
						return false;
					}
					if( field.StartsWith( "0" ) && field.Length > 1 )
					{
						return false;
					}
				}
				int a0 = Convert.ToByte( fields[0] );
				int a1 = Convert.ToByte( fields[1] );
				int a2 = Convert.ToByte( fields[2] );
				int a3 = Convert.ToByte( fields[3] );
				return true;
			}
			catch( FormatException )
			{
				return false;
			}
			catch( OverflowException )
			{
				return false;
			}
		}

		protected string ValidateInternal( string customScope )
		{
			string[] scopes;
			string[] parts;

			if( customScope == null || customScope.Length == 0 )
			{
				return "Error.CustomScopeCannotBeBlank";
			}

			// Each comma entry is checked in turn and the first failure's key is returned; a
			// trailing comma gives an empty entry that fails the four-field check.
			scopes = Regex.Split( customScope.Trim(), "," );
			foreach( string scope in scopes )
			{
				parts = Regex.Split( scope, "/" );
				if( parts.Length == 0 || parts.Length > 2 )
				{
					return "Error.InvalidCustomScopeListFormat";
				}
				
				// The all-ones broadcast address is refused even though it is well formed.
				if( parts[0] == "255.255.255.255" )
				{
					return "Error.InvalidIPAddressInCustomScope";
				}
				
				if( parts.Length == 1 )
				{
					if( !this.ValidateIpAddress( parts[0] ) )
					{
						return "Error.InvalidIPAddressInCustomScope";
					}
				}
				else if( parts.Length == 2 )
				{
					if( !this.ValidateIpAddress( parts[0] ) ||
						!this.ValidateSubnetMaskSuffix( parts[1] ) )
					{
						return "Error.InvalidIPAddressInCustomScope";
					}
				}
			}

			return "";
		}

		public string Validate( string customScope )
		{
			string errorKey;

			errorKey = this.ValidateInternal( customScope );
			if( errorKey.Length == 0 )
			{
				return "";
			}
			else
			{
				return PatchResources.GetString( errorKey );
			}
		}

		protected bool ValidateSubnetMask( string mask )
		{
			try
			{
				if( !this.ValidateIpAddress( mask ) )
				{
					return false;
				}
				IPAddress ipaddress = IPAddress.Parse( mask );
				long netaddress = IPAddress.NetworkToHostOrder( ipaddress.Address );
				string maskbits = Convert.ToString( netaddress, 2 ).PadLeft( 64, '0' );
				if ( maskbits.IndexOf("01") < 0 )
				{
					return true;
				} else {
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// A dotted mask is tried first, then a prefix length: "24" passes, "33" and "300" fail,
		/// and anything starting with 0, "0" included, is refused, leaving 1 to 32.
		/// </summary>
		protected bool ValidateSubnetMaskSuffix( string mask )
		{
			if( this.ValidateSubnetMask( mask ) )
			{
				return true;
			}

			try
			{
				// Validate that the mask part is three or less characters with no leading zeros
				if( mask.StartsWith( "0" ) )
				{
					return false;
				}
				int a0 = Convert.ToByte( mask );
				return a0 <= 32;
			}
			catch( FormatException )
			{
				return false;
			}
			catch( OverflowException )
			{
				return false;
			}
		}

		/// <summary>
		/// Applies the same rules as one entry of a custom list to a single value, with its own
		/// error keys.
		/// </summary>
		protected string ValidateIPSubnet( string ip )
		{
			string[] parts;

			if( ip == null || ip.Length == 0 )
			{
				return "Error.IPAddressCannotBeBlank";
			}

			parts = Regex.Split( ip, "/" );
			if( parts.Length == 0 || parts.Length > 2 )
			{
				return "Error.InvalidIPAddressOrSubnetMask";
			}
				
			if( parts[0] == "255.255.255.255" )
			{
				return "Error.InvalidIPAddressOrSubnetMask";
			}
				
			if( parts.Length == 1 )
			{
				if( !this.ValidateIpAddress( parts[0] ) )
				{
					return "Error.InvalidIPAddressOrSubnetMask";
				}
			}
			else if( parts.Length == 2 )
			{
				if( !this.ValidateIpAddress( parts[0] ) ||
					!this.ValidateSubnetMaskSuffix( parts[1] ) )
				{
					return "Error.InvalidIPAddressOrSubnetMask";
				}
			}

			return "";
		}

		public string ValidateFullIP( string ip )
		{
			string errorKey;

			errorKey = this.ValidateIPSubnet( ip );
			if( errorKey.Length == 0 )
			{
				return "";
			}
			else
			{
				return PatchResources.GetString( errorKey );
			}
		}
        /// <summary>
        /// Accepts a bare address only, since a slash suffix fails the four-field check.
        /// </summary>
        public string ValidateOnlyIP(string ip)
        {
            string errorKey;
            if (ip == null || ip.Length == 0)
            {
                errorKey = "Error.IPAddressCannotBeBlank";
                return PatchResources.GetString(errorKey);
            }
            else if (ip == "255.255.255.255")
            {
                errorKey = "Error.InvalidIPAddress";
                return PatchResources.GetString(errorKey);
            }
            if (ValidateIpAddress(ip))
            {
                return "";
            }
            else
            {
                errorKey = "Error.InvalidIPAddress";
                return PatchResources.GetString(errorKey);
            }
            
        }

	}
}
