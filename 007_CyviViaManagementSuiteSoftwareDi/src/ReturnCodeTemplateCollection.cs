using System;
using System.Collections.Generic;
using System.Collections;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// The collection is its own enumerator, so only one enumeration may run at a time; a nested
    /// foreach over the same instance resets the shared position.
    /// </summary>
    public class ReturnCodeTemplateCollection : IEnumerable, IEnumerator  // cannot inherit from GenericCollection since name is new and it causes issues with .net 2.0
    {
        private List<ReturnCodeTemplateItem> _templateItems;
        private TYPES _type;

        int _iPosition = -1;

        ReturnCodeTemplateCollection( TYPES type ) 
        {
            // The setter narrows unsupported types to GENERIC_EXE before loading, so
            // LoadTemplateByType never sees UNKNOWN from this path.
            this.Type = type; 
            LoadTemplateByType();
        }

        ReturnCodeTemplateCollection() 
        {
            _templateItems = new List<ReturnCodeTemplateItem>();
        }

        /// <summary>
        /// Add a template item to a collection so we can save it later in bulk if
        /// nessessary
        /// </summary>
        /// <param name="item"></param>
        public void Add( ReturnCodeTemplateItem item )
        {
            this._templateItems.Add( item ); 
        }

        /// <summary>
        /// Load entries to the collection by templat type
        /// </summary>        
        public void LoadTemplateByType()
        {
            if( _templateItems == null )
            {
                _templateItems = new List<ReturnCodeTemplateItem>();
            }
            else
            {
                _templateItems.Clear();
            }

            
            // no template to load - should never arrive here
            if( _type == TYPES.UNKNOWN ) return;
            
            List<Exportable> templates = null;
            // MINIMUM load level; mappings may not be filled in, so items built here can hold
            // fewer mappings than a full load.
            templates = Exportable.LoadFromDBByColumn( typeof(EReturnCodeTemplate), DBLoadSaveLevel.MINIMUM, "Type", _type );            
            
            // create return code template item from the table
            foreach( EReturnCodeTemplate template in templates )
            {
                _templateItems.Add( ReturnCodeTemplateItem.GetInstance( template ) );					
            }
        }

        public TYPES Type
        {
            get{ return _type; }
            set
            {
                // Any type other than MSI, PowerShell or MAC_VPP, including UNKNOWN, is stored as
                // GENERIC_EXE.
                switch( value )
                {
                    // load the correct type on all we support
                    case TYPES.MSI:      
                    case TYPES.POWERSHELL:
                    case TYPES.MAC_VPP:
                        _type = value; 
                        break;
                    // if we don't support it. set if a generic 
                    default:
                        _type = TYPES.GENERIC_EXE;
                        break;
                }

            }
        }

        public int Count
        {
            get{ return _templateItems.Count; } 
        }

        #region IEnumerator

        public object Current
        {
            get
            {
                if( _iPosition >= 0 && _iPosition < _templateItems.Count )
                {
                    return _templateItems[ _iPosition ];                    
                }
                else
                {
                    return null;
                }
            }
        }

        public ReturnCodeTemplateItem this[ int i ]
        {
            get
            {
                if( 0 <= i && i < _templateItems.Count )
                {
                    return _templateItems[ i ];
                }
                else
                {
                    // An index out of range returns a new empty template instead of throwing.
                    return ReturnCodeTemplateItem.GetInstance();
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Each enumeration starts from the first item because the position is reset here.
            _iPosition = -1;
            return this;
        }

        public bool MoveNext()
        {
            if( _iPosition < _templateItems.Count - 1 )
            {
                _iPosition++;
                return true;
            }
            else
            {
                return false;
            }
        }


        public void Reset()
        {
            _iPosition = -1;
        }

        #endregion
        
        /// <summary>
        /// Save the return code mapping for every template in the collection
        /// </summary>
        public void Save()
        {
            foreach( ReturnCodeTemplateItem item in _templateItems )
            {                
                // Items of UNKNOWN type are skipped silently by their own Save.
                item.Save();
            }
        }

        public bool Delete( int templateId )
        {            
             for (int i=0; i < _templateItems.Count; ++i)
            {
                 if( _templateItems[i].ID == templateId )
                 {
                     // Deletes from the database before removing from the list, and only the first
                     // item with the ID.
                     _templateItems[i].Delete();
                     _templateItems.RemoveAt( i );
                     return true;
                 }
            }

            return false;
        }

        public bool Delete( string templateGuid)
        {            
             for (int i=0; i < _templateItems.Count; ++i)
            {
                 if( _templateItems[i].Guid == templateGuid )
                 {
                     _templateItems[i].Delete();
                     _templateItems.RemoveAt( i );
                     return true;
                 }
            }

            return false;
        }

         
        /// <summary>
        /// Creates an emptry collection of ReturnCodeTemplateItems
        /// </summary>
        /// <returns></returns>
        public static ReturnCodeTemplateCollection GetInstance()
        {            
            return new ReturnCodeTemplateCollection();
        }

        /// <summary>
        /// Creates an collection of ReturnCodeTemplateItems and populates it with the specifieid TYPE
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static ReturnCodeTemplateCollection GetInstance( TYPES t )
        {            
            return new ReturnCodeTemplateCollection( t );
        }

        // when bulk deleteing templates and association lkup values that will clean up any
        // associations and return code mapping values
        public static void DeleteById( int id )
        {
            EReturnCodeTemplate.DeleteByID( id ); 
        }

        // when bulk deleteing templates and association lkup values that will clean up any
        // associations and return code mapping values
        public static void DeleteByGuid( string guid )
        {
            EReturnCodeTemplate.DeleteByGUID( guid ); 
        }        
    } // end class ReturnCodeTemplateCollection 

    
}
