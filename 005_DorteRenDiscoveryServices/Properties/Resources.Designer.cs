namespace DorteRen.DiscoveryServices.Properties
{
    /// <summary>The strings of Resources.resx.</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager s_ResourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (s_ResourceMan == null)
                    s_ResourceMan = new global::System.Resources.ResourceManager("DorteRen.DiscoveryServices.Properties.Resources", typeof(Resources).Assembly);
                return s_ResourceMan;
            }
        }

        internal static string Address_with_this_name_already => ResourceManager.GetString("Address_with_this_name_already");
        internal static string Beginning_config => ResourceManager.GetString("Beginning_config");
        internal static string Cancelled_by_user => ResourceManager.GetString("Cancelled_by_user");
        internal static string Error_checking_MP_Addresses => ResourceManager.GetString("Error_checking_MP_Addresses");
        internal static string Error_encountered => ResourceManager.GetString("Error_encountered");
        internal static string Error_in_ExportMibData => ResourceManager.GetString("Error_in_ExportMibData");
        internal static string Error_in_ExportWMIData => ResourceManager.GetString("Error_in_ExportWMIData");
        internal static string Error_in_Export_Data => ResourceManager.GetString("Error_in_Export_Data");
        internal static string Error_in_ImportMibData => ResourceManager.GetString("Error_in_ImportMibData");
        internal static string Error_in_Importing_Data => ResourceManager.GetString("Error_in_Importing_Data");
        internal static string Error_updating_MP_Addresses_Idn => ResourceManager.GetString("Error_updating_MP_Addresses_Idn");
        internal static string Finished_address_object_of_type => ResourceManager.GetString("Finished_address_object_of_type");
        internal static string Finished_config => ResourceManager.GetString("Finished_config");
        internal static string Getting_free_thread_for_address => ResourceManager.GetString("Getting_free_thread_for_address");
        internal static string No_addresses_for_config => ResourceManager.GetString("No_addresses_for_config");
        internal static string No_logins_for_config => ResourceManager.GetString("No_logins_for_config");
        internal static string Rule_with_this_name_already_exists => ResourceManager.GetString("Rule_with_this_name_already_exists");
        internal static string Starting_address => ResourceManager.GetString("Starting_address");
        internal static string Starting_address_object_of => ResourceManager.GetString("Starting_address_object_of");
        internal static string Threads_waiting_to_complete => ResourceManager.GetString("Threads_waiting_to_complete");
        internal static string WMI_Class_of_name_already => ResourceManager.GetString("WMI_Class_of_name_already");
        internal static string WMI_Rule_of_name_already => ResourceManager.GetString("WMI_Rule_of_name_already");
        internal static string Waited_seconds_for_scans_to_complete => ResourceManager.GetString("Waited_seconds_for_scans_to_complete");
    }
}
