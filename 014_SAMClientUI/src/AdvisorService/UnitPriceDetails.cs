namespace SAM.Client.UI.AdvisorService {
    
    /// <summary>
    /// The product's own price, entered by the user, is the override of the calculated price: it
    /// is UserPrice, and a UserPriceLevel other than 0 says it is used.
    /// </summary>
    public partial class UnitPriceDetails {
        
        public bool UseOverriddenPrice {
            get {
                return this.UserPriceLevel != 0;
            }
            set {
                this.UserPriceLevel = value ? 1 : 0;
            }
        }
        
        public double OverriddenUnitPrice {
            get {
                return this.UserPrice;
            }
            set {
                this.UserPrice = value;
            }
        }
    }
}
