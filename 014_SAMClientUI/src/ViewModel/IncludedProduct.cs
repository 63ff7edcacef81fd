/*
 * Pairs a product with a flag marking whether it is included; it only holds data and has no
 * behaviour of its own.
 */
using SAM.Client.UI.AdministrationService;
using Data = Telerik.Windows.Data;
using GalaSoft.MvvmLight.Command;
using SAM.Client.UI.Resources;

using SAM.Client.UI.Attributes;
using SAM.Client.UI.AdvisorService;
using SAM.Client.UI.Commands;

namespace SAM.Client.UI.ViewModel
{
    public class IncludedProduct
    {

        public Product Product { get; set; }
        public bool Included { get; set; }
    }
};
