/*
 * Wraps a business-layer trusted-file record as a console tree/list node, forwarding most
 * properties to the shared `_data` object so edits land directly in that record. Constructors and
 * the trust-value setters call `SetImageIndex`, so the icon reflects the combined trust level and
 * whether an override exists, and setting `FileName` also updates the node label.
 * `CreateFromString` builds a node from one nine-field comma-separated line. The context menu
 * opens the override-trust and file-info dialogs for the selected nodes. `OverrideTrust` writes to
 * the database before updating the local value.
 */
using System;
using System.Collections;
using System.Text;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using System.Windows.Forms;
using System.Drawing;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
    public class TrustedFile : TreeListNode
    {
        /// <summary>
        /// `SetImageIndex` casts these members to int and uses them as image positions, so their
        /// order must match the order `GetReputationImageList` adds images: for each trust level,
        /// the override icon comes first and the plain icon second.
        /// </summary>
        public enum ReputationIndices
        {
            goodOverride,
            good,
            unknownOverride,
            unknown,
            badOverride,
            bad,
        }

        /// <summary>
        /// Backing record that nearly every property reads and writes; `Initialize` must run after
        /// it is assigned so the icon and text match it.
        /// </summary>
        public CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFile _data;

        public System.EventHandler PropertiesHandler;

        #region Properties
        #region Behavior/db-specific elements

        public bool Changed
        {
            get { return( _data.Changed ); }
            set { _data.Changed = value; }
        }

        /// <summary>
        /// EXE and DLL files both get the five `TF_` rights, and EXE files also get `RUN`; MSI
        /// files get only `TF_INSTALL`; any other type gets nothing. Rights are added to whatever
        /// the record already holds, never cleared first.
        /// </summary>
        public void AddDefaultRights()
        {
            if (IsEXE() || IsDLL())
            {
                AddRight(FileRights.TF_LIST);
                AddRight(FileRights.TF_ALL_ALERTS);
                AddRight(FileRights.TF_READ);
                AddRight(FileRights.TF_SPAWN);
                AddRight(FileRights.TF_TERMINATE);

                if (IsEXE())
                {
                    AddRight(FileRights.RUN);
                }
            }
            else if (IsMSI())
            {
                AddRight(FileRights.TF_INSTALL);
            }
        }
        public int AgentBehaviorID
        {
            get { return( _data.AgentBehaviorID ); }
            set { _data.AgentBehaviorID = value; }
        }

        /// <summary>
        /// Looks the ID up through `DBCache.db` only when the record has none yet; the result can
        /// still be null if the lookup finds nothing.
        /// </summary>
        public int? FileInfoID
        {
            get 
            {
                if( _data.FileInfoID.HasValue ){
                    return _data.FileInfoID;
                }

                _data.GetFileInfoID(DBCache.db);

                return _data.FileInfoID;
            }
        }

        public int? CyviViaTrustValue
        {
            get { return( _data.CyviViaTrustValue ); }
            // Setting either trust value re-runs `SetImageIndex` so the icon follows the new
            // combined trust.
            set 
            {
                _data.CyviViaTrustValue = value;
                
                SetImageIndex();
            }
        }
        public int? OverrideTrustValue
        {
            get { return( _data.OverrideTrustValue ); }
            set 
            {
                _data.OverrideTrustValue = value;

                SetImageIndex();
            }
        }
        /// <summary>
        /// Shows the combined `_data.Trusted` value, while `CyviViaTrusted` shows the vendor value
        /// and appends an overridden marker whenever an override is present.
        /// </summary>
        public string Trusted
        {
            get { return( TrustedFileHelper.TrustValueToString( _data.Trusted ) ); }
        }
        public string CyviViaTrusted
        {
            get { 
                string trust;
                trust = TrustedFileHelper.TrustValueToString(_data.CyviViaTrustValue);
                if( _data.OverrideTrustValue.HasValue ){
                    trust += PatchResources2.Trust_Overridden;
                }
                return trust; 
            }
        }
		#endregion

		#region Details elements
		public string FileName
		{
			get{ return ( _data.Details.Name ); }
			// Also sets the node `Text` so the tree label follows a rename.
			set
			{ 
				_data.Details.Name = value;
				this.Text = value;
			}
		}
		public string CompanyName
		{
			get{ return ( _data.Details.CompanyName ); }
			set{ _data.Details.CompanyName = value; }
		}
		public string ProductName
		{
			get{ return ( _data.Details.ProductName ); }
			set{ _data.Details.ProductName = value; }
		}
		public string MD5Hash
		{
			get{ return ( _data.Details.MD5Hash ); }
			set{ _data.Details.MD5Hash = value; }
		}
		public string SHA1Hash
		{
			get{ return ( _data.Details.SHA1Hash ); }
			set{ _data.Details.SHA1Hash = value; }
		}
		public string SHA256Hash
		{
			get{ return ( _data.Details.SHA256Hash ); }
			set{ _data.Details.SHA256Hash = value; }
		}
		public string Version
		{
			get{ return ( _data.Details.Version ); }
			set{ _data.Details.Version = value; }
		}
		#endregion
		#endregion


		#region CTOR
		public TrustedFile()
		{
            _data = new CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFile();

			Initialize();
		}

		/// <summary>
		/// `this()` first builds and initializes a default record; the body then replaces it and
		/// initializes again, so the final icon and text come from `rec`.
		/// </summary>
		public TrustedFile( DBFileInfo rec ) : this()
		{
            _data = new CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFile(rec);

			Initialize();
		}

        /// <summary>
        /// Stores the given record itself, so later property changes through this node affect the
        /// caller's object.
        /// </summary>
        public TrustedFile( CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFile data )
        {
            _data = data;

            Initialize();
        }

        /// <summary>
        /// Only spaces are trimmed from the ends of the line. The split regex breaks on a comma
        /// only when an even number of quotes follows it, so `"a,b",10` yields two fields, not
        /// three. Any count other than nine throws `FormatException`. The field order is name,
        /// size, version, company, product, base64 MD5, SHA1, SHA256 and rights.
        /// </summary>
        public static TrustedFile CreateFromString( string textLine, int listID )
        {
            textLine = textLine.Trim(new char[]{' ', });

            string[] elements = System.Text.RegularExpressions.Regex.Split(textLine, ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");

            if( elements.Length == 9 ){
                TrustedFile file = new TrustedFile();

                file.FileName = elements[0].Trim(new char[] { '"' });
                // The size is parsed with `int.Parse` even though `FileSize` is long, so a size
                // above `int.MaxValue` throws `OverflowException`, and non-numeric text throws
                // `FormatException`.
                file.FileSize = int.Parse(elements[1].Trim(new char[] { '"' }));
                file.Version = elements[2].Trim(new char[] { '"' });
                file.CompanyName = elements[3].Trim(new char[] { '"' });
                file.ProductName = elements[4].Trim(new char[] { '"' });
                
                file.AgentBehaviorID = listID;

                // MD5 is stored as bytes decoded from base64, which throws `FormatException` on
                // invalid base64; the SHA hashes are stored as the text given.
                file._data.Details.MD5Array = Convert.FromBase64String( elements[5].Trim( new char[]{'"'} ) );
                file._data.Details.SHA1Hash = elements[6].Trim( new char[]{'"'} );
                file._data.Details.SHA256Hash = elements[7].Trim( new char[]{'"'} );
                
                // Clears the record's rights so only the rights listed in the line end up set.
                file._data.Rights = 0;

                // Rights are separated by single spaces and matched case-insensitively; an unknown
                // name, or an empty element from an empty field or a doubled space, makes
                // `Enum.Parse` throw `ArgumentException`.
                string[] rightElements = elements[8].Trim(new char[]{'"'}).Split(new char[]{' '});
                foreach( string rightsElement in rightElements ){
                    FileRights right = (FileRights)Enum.Parse( typeof(FileRights), rightsElement, true );
                    file.AddRight( right );
                }

                return file;
            }

            throw new System.FormatException();
        }
		#endregion

        /// <summary>
        /// Maps Good and Unknown to their own icons and sends every other trust value to the bad
        /// icons, choosing the override variant when `OverrideTrustValue` has a value. For example,
        /// Good with an override gives index 0, while Unknown with no override gives index 3.
        /// </summary>
        void SetImageIndex()
        {
            switch( _data.Trusted ){
                case TrustValueEnum.TrustValue_Good:
                    if( _data.OverrideTrustValue.HasValue ){
                        this.ImageIndex = (int)TrustedFile.ReputationIndices.goodOverride;
                    }else{
                        this.ImageIndex = (int)TrustedFile.ReputationIndices.good;
                    }
                    break;
                case TrustValueEnum.TrustValue_Unknown:
                    if( _data.OverrideTrustValue.HasValue ){
                        this.ImageIndex = (int)TrustedFile.ReputationIndices.unknownOverride;
                    }else{
                        this.ImageIndex = (int)TrustedFile.ReputationIndices.unknown;
                    }
                    break;
                default:
                    if( _data.OverrideTrustValue.HasValue ){
                        this.ImageIndex = (int)TrustedFile.ReputationIndices.badOverride;
                    }else{
                        this.ImageIndex = (int)TrustedFile.ReputationIndices.bad;
                    }
                    break;
            }

            // Keeps the same icon when the node is selected.
            this.SelectedImageIndex = this.ImageIndex;
        }

        /// <summary>
        /// Needs `_data` already assigned, because both the icon and the label are read from it.
        /// </summary>
        protected void Initialize()
		{
            SetImageIndex();

            this.Text = _data.Details.Name;
		}

        /// <summary>
        /// Builds a new list on every call, and the caller owns it; fuchsia pixels in the bitmaps
        /// render transparent.
        /// </summary>
        public static ImageList GetReputationImageList()
        {
            ImageList imageList = new ImageList();
            imageList.TransparentColor = Color.Fuchsia;
            imageList.ImageSize = new Size(16,16);

            imageList.Images.Add( ReputationImages.Good_override_16 );
            imageList.Images.Add( ReputationImages.Good );
            imageList.Images.Add( ReputationImages.Unknown_override_16 );
            imageList.Images.Add( ReputationImages.Unknown );
            imageList.Images.Add( ReputationImages.Bad_override_16 );
            imageList.Images.Add( ReputationImages.Bad );

            return imageList;
        }

		#region TreeListNode overrides/etc
		/// <summary>
		/// These nodes offer no properties page, delete or report view, but they can be searched.
		/// </summary>
		public override bool CanProperties
		{
			get
			{
				return false;
			}
		}

        public override bool CanDelete
		{
            get
			{
                return false;
			}
		}


        public override bool CanViewAsReport
        {
            get
            {
                return false;
            }
        }
      
        /// <summary>
        /// Override ToString()
        /// </summary>
		public override string ToString()
		{
			return FileName;
		}

        public override bool CanSearch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Replaces any existing columns. The trust-date column is inserted after the trust-list
        /// count only when `showTrustDate` is true, which shifts every later column by one.
        /// </summary>
        public static void AddColumns(WinConsoleColumnHeaderCollection columns, bool showTrustDate)
        {
            columns.Clear();

            columns.Add("FileName", PatchResources.GetString("ColumnHeader.FileName"), 144);
            columns.Add("Trusted", PatchResources2.ColumnHeader_Trusted, 90);
            columns.Add("CyviViaTrusted", PatchResources2.ColumnHeader_CyviviaTrusted, 110);
            columns.Add("NumComputers", PatchResources2.ColumnHeader_NumComputersWithFile, 110);
            columns.Add("NumTrustLists", PatchResources2.ColumnHeader_NumTrustLists, 90);
            if (showTrustDate)
            {
                columns.Add("TrustDate", PatchResources.GetString("ColumnHeader.DateTrusted"), 130);
            }
            columns.Add("Version", PatchResources.GetString("ColumnHeader.Version"), 100);
            columns.Add("CompanyName", PatchResources.GetString("ColumnHeader.CompanyName"), 130);
            columns.Add("ProductName", PatchResources.GetString("ColumnHeader.ProductName"), 130);
            columns.Add("ProductVersion", PatchResources.GetString("ColumnHeader.ProductVersion"), 130);
            columns.Add("MD5Hash", PatchResources.GetString("ColumnHeader.MD5Hash"), 220);
            columns.Add("SHA1Hash", PatchResources.GetString("ColumnHeader.SHA1Hash"), 220);

        }

		/// <summary>
		/// Shows no child list items for a file node.
		/// </summary>
		protected override void OnShowListItems( ArrayList items )
		{
		}

        public void AddRight(FileRights right)
        {
            _data.AddRight( right );
        }

        /// <summary>
        /// Both entries are enabled only when the user holds the `Override_system_trust` right.
        /// </summary>
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            base.OnShowContextMenu(menu);

            menu.Add(PatchResources.GetMenuString("PatchMenuItem.OverrideTrust"), new System.EventHandler(HandleOverrideTrust), true, ResolutionFactory.CheckRights(DALSALORRights.Override_system_trust) );
            menu.Add(PatchResources.GetMenuString("PatchMenuItem.FileInfoList"), new System.EventHandler(ShowFileInfo), false, ResolutionFactory.CheckRights(DALSALORRights.Override_system_trust));
        }

        /// <summary>
        /// Ignores events that are not `WinconsoleEventArgs` and any call that is not the first
        /// handler, then hands the event's whole node collection to one dialog.
        /// </summary>
        private void HandleOverrideTrust(object sender, System.EventArgs e)
        {
            WinconsoleEventArgs winEventArgs = e as WinconsoleEventArgs;
            if (winEventArgs == null)
                return;

            if (!winEventArgs.bFirstHandler)
                return;

            // The dialog result is not used; `using` disposes the form once it closes.
            using( OverrideTrustForm frm = new OverrideTrustForm(winEventArgs.Nodes) ){
                DialogResult result = frm.ShowDialog();
            }
        }

        private void ShowFileInfo(object sender, System.EventArgs e)
        {
            WinconsoleEventArgs winEventArgs = e as WinconsoleEventArgs;
            if (winEventArgs == null)
                return;

            if (!winEventArgs.bFirstHandler)
                return;

            using (FileInfoForm frm = new FileInfoForm(winEventArgs.Nodes))
            {
                DialogResult result = frm.ShowDialog();
            }
        }

        public void RemoveRight(FileRights right)
        {
            _data.RemoveRight(right);
        }

        public bool ContainsRight(FileRights right)
        {
            return _data.HasRight(right);
        }

        public bool IsEXE()
        {
            return _data.Details.IsEXE();
        }

        public bool IsDLL()
        {
            return _data.Details.IsDLL();
        }

        public bool IsMSI()
        {
            return _data.Details.IsMSI();
        }

        /// <summary>
        /// Marks the record changed and copies rights, description, lock flag and trust date; file
        /// details and trust values are left as they are.
        /// </summary>
        internal void CopySettingsFrom(TrustedFile source)
        {
            Changed = true;
            
            _data.Rights        = source._data.Rights;
            _data.Description   = source._data.Description;
            _data.LockFileRights = source._data.LockFileRights;
            _data.TrustDate     = source._data.TrustDate;
        }

        /// <summary>
        /// Does nothing when the file info ID is negative or unset; otherwise it writes the override to the
        /// database first and then updates the local value, which also refreshes the icon. A null
        /// trustValue is passed through as is.
        /// </summary>
        internal void OverrideTrust( int? trustValue )
        {
            // Reading `FileInfoID` may trigger the database lookup; a null ID also returns here,
            // because a lifted comparison with null is false.
            if( !(FileInfoID >= 0) ){
                return;
            }

            // By this point the getter has filled `_data.FileInfoID`, so `.Value` holds a
            // non-negative ID.
            DBFileInfo.OverrideTrust( _data.FileInfoID.Value, trustValue );

            this.OverrideTrustValue = trustValue;
        }

		#endregion

        public bool LockFileRights
        {
            get{ return( _data.LockFileRights ); }
            set{ _data.LockFileRights = value; }
        }

        /// <summary>
        /// Swaps in the other file's details without updating the node `Text` or icon.
        /// </summary>
        internal void CopyDetailsFrom( TrustedFile file )
        {
            _data.Details = file._data.Details;
        }

        public long FileSize
        {
            get{ return( _data.Details.Size ); }

            set{ _data.Details.Size = value; }
        }

        public string Description
        {
            get{ return( _data.Description ); }

            set{ _data.Description = value; }
        }

        public int NumComputers
        {
            get{ return( _data.NumComputers ); }

            set{ _data.NumComputers = value; }
        }

        public int NumTrustLists
        {
            get { return (_data.NumTrustLists); }

            set { _data.NumTrustLists = value; }
        }

        /// <summary>
        /// `DateTime.MinValue` in the record stands for "no trust date", so null and `MinValue`
        /// convert into each other in both directions.
        /// </summary>
        public DateTime? TrustDate
        {
            get
            {
                if (_data.TrustDate == DateTime.MinValue)
                {
                    return null;
                }

                return _data.TrustDate;
            }
            set
            {
                if (value.HasValue)
                {
                    _data.TrustDate = value.Value;
                }
                else
                {
                    _data.TrustDate = DateTime.MinValue;
                }
            }
        }
    }
}
