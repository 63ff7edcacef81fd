/*
 * Asynchronous calls to the administration service, each offered as a Begin/End pair on the nested
 * channel class. The calls cover products, reclamation settings, packages and agent behaviors,
 * computer groups, custom groups and product groups. Every Begin method boxes its arguments into
 * an object array in the contract's parameter order. It passes that array, the operation name, the
 * caller's callback and the caller's state to ChannelBase.BeginInvoke and returns the
 * IAsyncResult. Every End method passes the same operation name, an empty array and that
 * IAsyncResult to EndInvoke, then casts the returned object to the operation's result type. The
 * channel keeps no state of its own beyond its base class, so each End call must get the
 * IAsyncResult from its own Begin call, usually inside the callback.
 */
namespace SAM.Client.UI.AdministrationService {
    using System;
    
    
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<SAM.Client.UI.AdministrationService.IAdministrationService>, SAM.Client.UI.AdministrationService.IAdministrationService {
        
        private partial class AdministrationServiceClientChannel : System.ServiceModel.ClientBase<SAM.Client.UI.AdministrationService.IAdministrationService>.ChannelBase<SAM.Client.UI.AdministrationService.IAdministrationService>, SAM.Client.UI.AdministrationService.IAdministrationService {
            /// <summary>
            /// Sends a single Product to the DuplicateProductExists operation. The operation string
            /// is looked up against the contract at run time. If the contract operation is renamed
            /// and this literal is not, the call fails only when it runs, not when the code is
            /// built.
            /// </summary>
            public System.IAsyncResult BeginDuplicateProductExists(SAM.Client.UI.AdministrationService.Product product, System.AsyncCallback callback, object asyncState) {
                // The array length equals the number of contract parameters that come before
                // callback and state. Here that is one slot, and it holds the product reference.
                object[] _args = new object[1];
                _args[0] = product;
                // BeginInvoke hands asyncState back unchanged as result.AsyncState. This lets a
                // callback shared by several calls tell them apart without extra fields on the
                // client.
                System.IAsyncResult _result = base.BeginInvoke("DuplicateProductExists", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Pass only the IAsyncResult returned by BeginDuplicateProductExists. A service fault
            /// or communication error for this call is thrown here, not from the Begin method.
            /// Skipping this call means the error is never seen.
            /// </summary>
            public bool EndDuplicateProductExists(System.IAsyncResult result) {
                // The empty array means the operation has no out or ref parameters. EndInvoke has
                // nothing to write back into it, so the length stays zero.
                object[] _args = new object[0];
                // EndInvoke returns object, so the bool is unboxed from it. A null reply would
                // throw NullReferenceException on this line instead of quietly giving false.
                bool _result = ((bool)(base.EndInvoke("DuplicateProductExists", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Two arguments go out, product first and files second. The slot position, not the
            /// variable name, decides which contract parameter each value binds to. Swapping
            /// _args[0] and _args[1] would send the collection where the product is expected.
            /// </summary>
            public System.IAsyncResult BeginSetProductDefinitionFiles(SAM.Client.UI.AdministrationService.Product product, System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.FileInfo> files, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = product;
                _args[1] = files;
                System.IAsyncResult _result = base.BeginInvoke("SetProductDefinitionFiles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Nothing is returned, but calling this is still the only way to learn whether
            /// SetProductDefinitionFiles failed. Any fault is rethrown from EndInvoke.
            /// </summary>
            public void EndSetProductDefinitionFiles(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetProductDefinitionFiles", _args, result);
            }
            
            /// <summary>
            /// Has the same argument layout as BeginSetProductDefinitionFiles; only the operation
            /// string differs. A slip in that literal would silently target the other operation,
            /// and the compiler cannot notice.
            /// </summary>
            public System.IAsyncResult BeginSetProductUsageFiles(SAM.Client.UI.AdministrationService.Product product, System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.FileInfo> files, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = product;
                _args[1] = files;
                System.IAsyncResult _result = base.BeginInvoke("SetProductUsageFiles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Must receive the IAsyncResult from BeginSetProductUsageFiles. Passing the one from
            /// BeginSetProductDefinitionFiles pairs a result with the wrong operation name.
            /// </summary>
            public void EndSetProductUsageFiles(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetProductUsageFiles", _args, result);
            }
            
            /// <summary>
            /// Wraps a single Product for DeleteCustomProduct. The whole object is sent as the one
            /// argument, not just an identifier.
            /// </summary>
            public System.IAsyncResult BeginDeleteCustomProduct(SAM.Client.UI.AdministrationService.Product product, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = product;
                System.IAsyncResult _result = base.BeginInvoke("DeleteCustomProduct", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes the delete. Because the method is void, success is signalled only by this
            /// call returning without an exception.
            /// </summary>
            public void EndDeleteCustomProduct(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteCustomProduct", _args, result);
            }
            
            /// <summary>
            /// The int productIdn is boxed into slot 0. For example, 42 travels as a boxed int 42,
            /// and the contract's int parameter receives it.
            /// </summary>
            public System.IAsyncResult BeginGetLicensesAssociatedWithProduct(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetLicensesAssociatedWithProduct", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This is a reference cast, so a null reply passes through as null, while an empty
            /// reply arrives as an empty ObservableCollection. Code that binds the result to a view
            /// should check for null first.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail> EndGetLicensesAssociatedWithProduct(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail>)(base.EndInvoke("GetLicensesAssociatedWithProduct", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The id list is one argument in slot 0 and productAction sits in slot 1. For ids {3,
            /// 7} the array is {that collection, productAction}, always two slots however many ids
            /// the list holds.
            /// </summary>
            public System.IAsyncResult BeginSetProductAction(System.Collections.ObjectModel.ObservableCollection<int> productIds, SAM.Client.UI.AdministrationService.ProductAction productAction, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productIds;
                _args[1] = productAction;
                System.IAsyncResult _result = base.BeginInvoke("SetProductAction", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Void completion for SetProductAction. Faults raised by the service for any of the
            /// listed ids come back here as one exception, not one per id.
            /// </summary>
            public void EndSetProductAction(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetProductAction", _args, result);
            }
            
            /// <summary>
            /// Takes the same productAction in slot 1 as BeginSetProductAction. The products,
            /// though, are described by an InventoryFilter in slot 0 instead of an explicit id
            /// list.
            /// </summary>
            public System.IAsyncResult BeginSetProductActionByFilter(SAM.Client.UI.AdministrationService.InventoryFilter inventoryFilter, SAM.Client.UI.AdministrationService.ProductAction productAction, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = inventoryFilter;
                _args[1] = productAction;
                System.IAsyncResult _result = base.BeginInvoke("SetProductActionByFilter", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SetProductActionByFilter. Like the other void End methods, it hands the
            /// IAsyncResult to EndInvoke only to surface completion or a fault.
            /// </summary>
            public void EndSetProductActionByFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetProductActionByFilter", _args, result);
            }
            
            /// <summary>
            /// Both arguments share the ProductAction type, so the compiler cannot catch them in
            /// the wrong order. Slot 0 must carry currentAction and slot 1 newAction, as the
            /// contract lists them.
            /// </summary>
            public System.IAsyncResult BeginSetAllProductAction(SAM.Client.UI.AdministrationService.ProductAction currentAction, SAM.Client.UI.AdministrationService.ProductAction newAction, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = currentAction;
                _args[1] = newAction;
                System.IAsyncResult _result = base.BeginInvoke("SetAllProductAction", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SetAllProductAction. No count of affected products is returned, because
            /// EndInvoke's result is discarded.
            /// </summary>
            public void EndSetAllProductAction(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetAllProductAction", _args, result);
            }
            
            /// <summary>
            /// nameToSearchOn is the only argument. The reply is a collection of FileInfo from
            /// SAM.Client.UI.AdministrationService.
            /// </summary>
            public System.IAsyncResult BeginGetFiles(string nameToSearchOn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = nameToSearchOn;
                // With a null callback nothing is notified on completion. The caller must then
                // keep the returned IAsyncResult and call EndGetFiles itself.
                System.IAsyncResult _result = base.BeginInvoke("GetFiles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to a collection of FileInfo from this service namespace. A null
            /// reply stays null, and an empty one is an empty collection.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.FileInfo> EndGetFiles(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.FileInfo> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.FileInfo>)(base.EndInvoke("GetFiles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 holds the product and slot 1 the list of URL strings. An empty list is still
            /// sent as one collection argument, not omitted.
            /// </summary>
            public System.IAsyncResult BeginSetWebProductUrls(SAM.Client.UI.AdministrationService.Product product, System.Collections.ObjectModel.ObservableCollection<string> urls, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = product;
                _args[1] = urls;
                System.IAsyncResult _result = base.BeginInvoke("SetWebProductUrls", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SetWebProductUrls. Because the call returns nothing, a caller wanting the
            /// stored list back must make a separate GetWebProductUrls round trip.
            /// </summary>
            public void EndSetWebProductUrls(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetWebProductUrls", _args, result);
            }
            
            /// <summary>
            /// Sends only the product's int identifier, boxed into slot 0. Compare this with
            /// BeginSetWebProductUrls, which sends the whole Product.
            /// </summary>
            public System.IAsyncResult BeginGetWebProductUrls(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetWebProductUrls", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of strings. A null reply comes back as null rather
            /// than as an empty list.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<string> EndGetWebProductUrls(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<string> _result = ((System.Collections.ObjectModel.ObservableCollection<string>)(base.EndInvoke("GetWebProductUrls", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends the settings object in slot 0. The service answers with a
            /// ProductReclamationSettings of its own, read by EndSaveReclamationTemplate.
            /// </summary>
            public System.IAsyncResult BeginSaveReclamationTemplate(SAM.Client.UI.AdministrationService.ProductReclamationSettings template, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = template;
                System.IAsyncResult _result = base.BeginInvoke("SaveReclamationTemplate", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The returned settings are a new object deserialized from the reply, not the instance
            /// passed to the Begin method. Callers that need what the service saved should keep
            /// this one.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductReclamationSettings EndSaveReclamationTemplate(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductReclamationSettings _result = ((SAM.Client.UI.AdministrationService.ProductReclamationSettings)(base.EndInvoke("SaveReclamationTemplate", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The operation takes no contract parameters, so the array has zero length. Only
            /// callback and asyncState reach BeginInvoke.
            /// </summary>
            public System.IAsyncResult BeginGetReclamationTemplateOrAppDefaults(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetReclamationTemplateOrAppDefaults", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to ProductReclamationSettings. As with any reference cast here, a
            /// null reply is returned as null.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductReclamationSettings EndGetReclamationTemplateOrAppDefaults(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductReclamationSettings _result = ((SAM.Client.UI.AdministrationService.ProductReclamationSettings)(base.EndInvoke("GetReclamationTemplateOrAppDefaults", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends product_Idn as a boxed int in slot 0. The underscore in the parameter name has
            /// no effect on binding, because binding is by slot position.
            /// </summary>
            public System.IAsyncResult BeginGetProductReclamation(int product_Idn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = product_Idn;
                System.IAsyncResult _result = base.BeginInvoke("GetProductReclamation", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to SLM_ProductReclamation, a different type from the
            /// ProductReclamationSettings that the neighbouring reclamation calls return.
            /// </summary>
            public SAM.Client.UI.AdministrationService.SLM_ProductReclamation EndGetProductReclamation(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.SLM_ProductReclamation _result = ((SAM.Client.UI.AdministrationService.SLM_ProductReclamation)(base.EndInvoke("GetProductReclamation", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a ProductReclamationSettings in slot 0. It shares its argument type with
            /// BeginSaveReclamationTemplate, so only the operation string separates the two.
            /// </summary>
            public System.IAsyncResult BeginSaveProductReclamationSettings(SAM.Client.UI.AdministrationService.ProductReclamationSettings productReclamation, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productReclamation;
                System.IAsyncResult _result = base.BeginInvoke("SaveProductReclamationSettings", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// As with EndSaveReclamationTemplate, the result is a fresh object from the reply.
            /// Edits made on the sent instance after Begin are not reflected in it.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductReclamationSettings EndSaveProductReclamationSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductReclamationSettings _result = ((SAM.Client.UI.AdministrationService.ProductReclamationSettings)(base.EndInvoke("SaveProductReclamationSettings", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends product_Idn in slot 0. The matching End method yields
            /// ProductReclamationSettings, whereas BeginGetProductReclamation with the same
            /// argument yields SLM_ProductReclamation.
            /// </summary>
            public System.IAsyncResult BeginGetProductReclamationSettings(int product_Idn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = product_Idn;
                System.IAsyncResult _result = base.BeginInvoke("GetProductReclamationSettings", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to ProductReclamationSettings. A null reply is returned as null.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductReclamationSettings EndGetProductReclamationSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductReclamationSettings _result = ((SAM.Client.UI.AdministrationService.ProductReclamationSettings)(base.EndInvoke("GetProductReclamationSettings", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The nameFilter string goes in slot 0 as given. A null string is placed in the array
            /// as null; what the service does with null or an empty string is not decided here.
            /// </summary>
            public System.IAsyncResult BeginGetProductReclamationStatuses(string nameFilter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = nameFilter;
                System.IAsyncResult _result = base.BeginInvoke("GetProductReclamationStatuses", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns a collection of ProductReclamationStatus. The same element type comes back
            /// from EndGetContainedProductReclamationStatuses, so the operation name alone tells
            /// the results apart.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductReclamationStatus> EndGetProductReclamationStatuses(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductReclamationStatus> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductReclamationStatus>)(base.EndInvoke("GetProductReclamationStatuses", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Takes a product identifier rather than a name filter. Otherwise it follows the same
            /// one-slot pattern as BeginGetProductReclamationStatuses.
            /// </summary>
            public System.IAsyncResult BeginGetContainedProductReclamationStatuses(int product_Idn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = product_Idn;
                System.IAsyncResult _result = base.BeginInvoke("GetContainedProductReclamationStatuses", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of ProductReclamationStatus. A null reply passes through as
            /// null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductReclamationStatus> EndGetContainedProductReclamationStatuses(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductReclamationStatus> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductReclamationStatus>)(base.EndInvoke("GetContainedProductReclamationStatuses", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The identifier sent here is productReclamation_Idn, not a product identifier.
            /// Passing a product id would still compile, since both are int.
            /// </summary>
            public System.IAsyncResult BeginGetReclamationTaskStatuses(int productReclamation_Idn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productReclamation_Idn;
                System.IAsyncResult _result = base.BeginInvoke("GetReclamationTaskStatuses", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of SLM_ReclamationTaskStatus. An empty reply is an empty
            /// collection, not null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.SLM_ReclamationTaskStatus> EndGetReclamationTaskStatuses(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.SLM_ReclamationTaskStatus> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.SLM_ReclamationTaskStatus>)(base.EndInvoke("GetReclamationTaskStatuses", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends productReclamationId in slot 0. This is the same kind of identifier that
            /// BeginDeleteProductReclamationComputerGroups takes, though that method spells its
            /// parameter differently.
            /// </summary>
            public System.IAsyncResult BeginGetProductReclamationComputerGroups(int productReclamationId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productReclamationId;
                System.IAsyncResult _result = base.BeginInvoke("GetProductReclamationComputerGroups", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns ComputerGroupSummary items, the same element type as the general computer
            /// group queries further down.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> EndGetProductReclamationComputerGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary>)(base.EndInvoke("GetProductReclamationComputerGroups", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends one boxed int identifier. The operation returns nothing, so the End method
            /// only confirms completion.
            /// </summary>
            public System.IAsyncResult BeginDeleteProductReclamationComputerGroups(int productReclamation_Idn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productReclamation_Idn;
                System.IAsyncResult _result = base.BeginInvoke("DeleteProductReclamationComputerGroups", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes the delete. A fault, such as an unknown identifier rejected by the
            /// service, surfaces as an exception thrown from this call.
            /// </summary>
            public void EndDeleteProductReclamationComputerGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteProductReclamationComputerGroups", _args, result);
            }
            
            /// <summary>
            /// Two slots, nameFilter then consoleUserId. For example, ("Office", 5) builds the
            /// array {"Office", 5}.
            /// </summary>
            public System.IAsyncResult BeginGetPackages(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = nameFilter;
                _args[1] = consoleUserId;
                System.IAsyncResult _result = base.BeginInvoke("GetPackages", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of Package. A null reply stays null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Package> EndGetPackages(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Package> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Package>)(base.EndInvoke("GetPackages", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Uses the same nameFilter/consoleUserId layout as BeginGetPackages. The string
            /// "GetDeliveryMethods" is the only thing that sends it to a different operation.
            /// </summary>
            public System.IAsyncResult BeginGetDeliveryMethods(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = nameFilter;
                _args[1] = consoleUserId;
                System.IAsyncResult _result = base.BeginInvoke("GetDeliveryMethods", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of DeliveryMethod. A null reply is returned as null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.DeliveryMethod> EndGetDeliveryMethods(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.DeliveryMethod> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.DeliveryMethod>)(base.EndInvoke("GetDeliveryMethods", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Same two-slot layout. Both this and BeginGetRebootBehaviors yield AgentBehavior
            /// collections, so the caller must keep track of which Begin it called.
            /// </summary>
            public System.IAsyncResult BeginGetDistAndPatchBehaviors(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = nameFilter;
                _args[1] = consoleUserId;
                System.IAsyncResult _result = base.BeginInvoke("GetDistAndPatchBehaviors", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of AgentBehavior. The element type alone cannot show that
            /// these came from GetDistAndPatchBehaviors.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.AgentBehavior> EndGetDistAndPatchBehaviors(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.AgentBehavior> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.AgentBehavior>)(base.EndInvoke("GetDistAndPatchBehaviors", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Same two-slot layout as BeginGetDistAndPatchBehaviors, aimed at GetRebootBehaviors
            /// by its operation string.
            /// </summary>
            public System.IAsyncResult BeginGetRebootBehaviors(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = nameFilter;
                _args[1] = consoleUserId;
                System.IAsyncResult _result = base.BeginInvoke("GetRebootBehaviors", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to the same AgentBehavior collection type as EndGetDistAndPatchBehaviors.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.AgentBehavior> EndGetRebootBehaviors(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.AgentBehavior> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.AgentBehavior>)(base.EndInvoke("GetRebootBehaviors", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The second parameter is named consoleUserIdn here, unlike its neighbours. Binding is
            /// still by slot, so slot 1 carries it.
            /// </summary>
            public System.IAsyncResult BeginGetPolicyTasks(string nameFilter, int consoleUserIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = nameFilter;
                _args[1] = consoleUserIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetPolicyTasks", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of PolicyTaskSummary. A null reply passes through as
            /// null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.PolicyTaskSummary> EndGetPolicyTasks(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.PolicyTaskSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.PolicyTaskSummary>)(base.EndInvoke("GetPolicyTasks", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends product_Idn in slot 0. The reply lists ProductAllocation items, which
            /// BeginSetAllocationsForProduct takes back in the same collection type.
            /// </summary>
            public System.IAsyncResult BeginGetAllocationsForProduct(int product_Idn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = product_Idn;
                System.IAsyncResult _result = base.BeginInvoke("GetAllocationsForProduct", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of ProductAllocation. A collection read here can be edited and
            /// passed straight to BeginSetAllocationsForProduct.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductAllocation> EndGetAllocationsForProduct(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductAllocation> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductAllocation>)(base.EndInvoke("GetAllocationsForProduct", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 holds product_Idn and slot 1 the allocation collection. For product 12 with
            /// two allocations, the array is {12, collection of 2}.
            /// </summary>
            public System.IAsyncResult BeginSetAllocationsForProduct(int product_Idn, System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductAllocation> productAllocations, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = product_Idn;
                _args[1] = productAllocations;
                System.IAsyncResult _result = base.BeginInvoke("SetAllocationsForProduct", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SetAllocationsForProduct. No updated allocations are returned, so a caller
            /// needing fresh data must call BeginGetAllocationsForProduct again.
            /// </summary>
            public void EndSetAllocationsForProduct(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetAllocationsForProduct", _args, result);
            }
            
            /// <summary>
            /// Takes no contract parameters, so the array is zero-length. Compare this with
            /// BeginGetComputerGroupsPaged, which limits the reply by start index and count.
            /// </summary>
            public System.IAsyncResult BeginGetComputerGroups(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroups", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of ComputerGroupSummary. A null reply is returned as
            /// null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> EndGetComputerGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary>)(base.EndInvoke("GetComputerGroups", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The only argument is nameFilter in slot 0. The result type matches
            /// BeginGetComputerGroups.
            /// </summary>
            public System.IAsyncResult BeginGetComputerGroupsByName(string nameFilter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = nameFilter;
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroupsByName", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> EndGetComputerGroupsByName(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary>)(base.EndInvoke("GetComputerGroupsByName", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// No arguments. The reply is a single int, not a collection.
            /// </summary>
            public System.IAsyncResult BeginGetComputerGroupsCount(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroupsCount", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The int is unboxed from the object that EndInvoke returns. A null reply would throw
            /// NullReferenceException instead of giving 0.
            /// </summary>
            public int EndGetComputerGroupsCount(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("GetComputerGroupsCount", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends nameFilter in slot 0. The count returned is read by
            /// EndGetComputerGroupsCountByName.
            /// </summary>
            public System.IAsyncResult BeginGetComputerGroupsCountByName(string nameFilter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = nameFilter;
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroupsCountByName", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Unboxes an int the same way as EndGetComputerGroupsCount, with the same exception if
            /// the reply is null.
            /// </summary>
            public int EndGetComputerGroupsCountByName(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("GetComputerGroupsCountByName", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 takes startIindex and slot 1 itemCount. For example, (40, 20) builds {40,
            /// 20}. Both are int, so swapping them compiles but sends 20 as the start and 40 as the
            /// count.
            /// </summary>
            public System.IAsyncResult BeginGetComputerGroupsPaged(int startIindex, int itemCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = startIindex;
                _args[1] = itemCount;
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroupsPaged", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of ComputerGroupSummary. Its size is whatever the
            /// service returns and is not checked against itemCount here.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> EndGetComputerGroupsPaged(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary>)(base.EndInvoke("GetComputerGroupsPaged", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Three slots in contract order: nameFilter, startIindex, itemCount. For example,
            /// ("lab", 0, 25) builds {"lab", 0, 25}.
            /// </summary>
            public System.IAsyncResult BeginGetComputerGroupsPagedByName(string nameFilter, int startIindex, int itemCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = nameFilter;
                _args[1] = startIindex;
                _args[2] = itemCount;
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroupsPagedByName", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of ComputerGroupSummary. A null reply is returned as null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> EndGetComputerGroupsPagedByName(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary>)(base.EndInvoke("GetComputerGroupsPagedByName", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends the candidate name as the single string argument in slot 0.
            /// </summary>
            public System.IAsyncResult BeginComputerGroupNameExists(string name, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = name;
                System.IAsyncResult _result = base.BeginInvoke("ComputerGroupNameExists", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Unboxes the bool reply. A null reply throws NullReferenceException, as in
            /// EndDuplicateProductExists.
            /// </summary>
            public bool EndComputerGroupNameExists(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("ComputerGroupNameExists", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a whole ComputerGroupSummary. BeginDeleteComputerGroup takes the same type, so
            /// the operation string alone decides between save and delete.
            /// </summary>
            public System.IAsyncResult BeginSaveComputerGroup(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = computerGroupSummary;
                System.IAsyncResult _result = base.BeginInvoke("SaveComputerGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SaveComputerGroup. Nothing comes back, so any identifier the service
            /// assigns is not visible from this call.
            /// </summary>
            public void EndSaveComputerGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SaveComputerGroup", _args, result);
            }
            
            /// <summary>
            /// Sends the full ComputerGroupSummary to DeleteComputerGroup, the same argument shape
            /// as the save call.
            /// </summary>
            public System.IAsyncResult BeginDeleteComputerGroup(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = computerGroupSummary;
                System.IAsyncResult _result = base.BeginInvoke("DeleteComputerGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes the delete. Success is known only because no exception is thrown here.
            /// </summary>
            public void EndDeleteComputerGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteComputerGroup", _args, result);
            }
            
            /// <summary>
            /// Takes a ComputerGroupSummary object, while
            /// BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup takes only an int
            /// identifier.
            /// </summary>
            public System.IAsyncResult BeginGetLicensesAssociatedWithComputerGroup(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = computerGroupSummary;
                System.IAsyncResult _result = base.BeginInvoke("GetLicensesAssociatedWithComputerGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of LicenseSummaryDetail, the same result type as
            /// EndGetLicensesAssociatedWithProduct.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail> EndGetLicensesAssociatedWithComputerGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail>)(base.EndInvoke("GetLicensesAssociatedWithComputerGroup", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends computerGroupIdn as a boxed int in slot 0.
            /// </summary>
            public System.IAsyncResult BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(int computerGroupIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = computerGroupIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetProductsWithReclamationSettingsAssociatedWithComputerGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of Product. A null reply stays null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Product> EndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Product> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Product>)(base.EndInvoke("GetProductsWithReclamationSettingsAssociatedWithComputerGroup", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 holds the CustomGroupType value and slot 1 ownerIdn. The enum value is boxed
            /// in the array like the int.
            /// </summary>
            public System.IAsyncResult BeginGetRootCustomGroups(SAM.Client.UI.AdministrationService.CustomGroupType customGroupType, int ownerIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = customGroupType;
                _args[1] = ownerIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetRootCustomGroups", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of CustomGroup. The same element type comes back from
            /// EndGetSubCustomGroups, so results from either can feed the same tree.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> EndGetRootCustomGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup>)(base.EndInvoke("GetRootCustomGroups", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends parentGroupIdn in slot 0. The reply is read by EndGetSubCustomGroups.
            /// </summary>
            public System.IAsyncResult BeginGetSubCustomGroups(int parentGroupIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = parentGroupIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetSubCustomGroups", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of CustomGroup. A null reply is returned as null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> EndGetSubCustomGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup>)(base.EndInvoke("GetSubCustomGroups", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Two int slots, parentGroupIdn then consoleUserIdn. They share a type, so their order
            /// is checked only by position.
            /// </summary>
            public System.IAsyncResult BeginGetQueries(int parentGroupIdn, int consoleUserIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = parentGroupIdn;
                _args[1] = consoleUserIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetQueries", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of Query. A null reply passes through as null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Query> EndGetQueries(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Query> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Query>)(base.EndInvoke("GetQueries", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// No contract parameters, so a zero-length array is sent.
            /// </summary>
            public System.IAsyncResult BeginGetProductAllocationComputerGroups(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetProductAllocationComputerGroups", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of ComputerGroupSummary, the same type as the other computer
            /// group queries.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> EndGetProductAllocationComputerGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary>)(base.EndInvoke("GetProductAllocationComputerGroups", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a ProductGroup object in slot 0.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroupsMembers(SAM.Client.UI.AdministrationService.ProductGroup productGroup, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productGroup;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroupsMembers", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to a collection of ProductSummary. An empty reply is an empty collection.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductSummary> EndGetProductGroupsMembers(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductSummary>)(base.EndInvoke("GetProductGroupsMembers", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Adds computerGroupIds in slot 1 after the ProductGroup in slot 0. For ids {4, 9} the
            /// array is {productGroup, collection of 2}.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroupsMembersEx(SAM.Client.UI.AdministrationService.ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> computerGroupIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productGroup;
                _args[1] = computerGroupIds;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroupsMembersEx", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts to the same ProductSummary collection type as EndGetProductGroupsMembers.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductSummary> EndGetProductGroupsMembersEx(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductSummary>)(base.EndInvoke("GetProductGroupsMembersEx", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends productIdn in slot 0. The rules read by EndGetProductGroupRules are the same
            /// ProductRule type that BeginSaveProductGroupRules sends back.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroupRules(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroupRules", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of ProductRule. A null reply is returned as null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductRule> EndGetProductGroupRules(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductRule> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductRule>)(base.EndInvoke("GetProductGroupRules", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 holds productIdn and slot 1 the rule collection. The whole rule list travels
            /// as one argument.
            /// </summary>
            public System.IAsyncResult BeginSaveProductGroupRules(int productIdn, System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductRule> productRules, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productIdn;
                _args[1] = productRules;
                System.IAsyncResult _result = base.BeginInvoke("SaveProductGroupRules", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SaveProductGroupRules. Nothing is returned, so saved rules must be fetched
            /// again through BeginGetProductGroupRules.
            /// </summary>
            public void EndSaveProductGroupRules(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SaveProductGroupRules", _args, result);
            }
            
            /// <summary>
            /// Sends rules without a product identifier. The reply holds DynamicRuleResult items
            /// rather than ProductRule.
            /// </summary>
            public System.IAsyncResult BeginResolveDynamicProductRules(System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductRule> productRules, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productRules;
                System.IAsyncResult _result = base.BeginInvoke("ResolveDynamicProductRules", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a collection of DynamicRuleResult. A null reply stays null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.DynamicRuleResult> EndResolveDynamicProductRules(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.DynamicRuleResult> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.DynamicRuleResult>)(base.EndInvoke("ResolveDynamicProductRules", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 holds the ProductGroup and slot 1 the member ids. The reply is read by
            /// EndSaveProductGroup.
            /// </summary>
            public System.IAsyncResult BeginSaveProductGroup(SAM.Client.UI.AdministrationService.ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productGroup;
                _args[1] = subProductIds;
                System.IAsyncResult _result = base.BeginInvoke("SaveProductGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns a ProductGroup deserialized from the reply, a separate instance from the one
            /// sent. Use it when later calls need what the service stored.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductGroup EndSaveProductGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductGroup _result = ((SAM.Client.UI.AdministrationService.ProductGroup)(base.EndInvoke("SaveProductGroup", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Takes an int identifier, though its neighbours pass a ProductGroup object.
            /// </summary>
            public System.IAsyncResult BeginDeleteProductGroup(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("DeleteProductGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes DeleteProductGroup. Success is known only because no exception is thrown.
            /// </summary>
            public void EndDeleteProductGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteProductGroup", _args, result);
            }
            
            /// <summary>
            /// Has the same two-slot layout as BeginSaveProductGroup. Only the operation string and
            /// the void End method differ.
            /// </summary>
            public System.IAsyncResult BeginAddProductGroupMembers(SAM.Client.UI.AdministrationService.ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productGroup;
                _args[1] = subProductIds;
                System.IAsyncResult _result = base.BeginInvoke("AddProductGroupMembers", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes AddProductGroupMembers. No result is returned.
            /// </summary>
            public void EndAddProductGroupMembers(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AddProductGroupMembers", _args, result);
            }
            
            /// <summary>
            /// Slot 0 holds the ProductGroup and slot 1 productIds. The layout matches
            /// BeginAddProductGroupMembers, so an edit to the operation string could reverse the
            /// effect.
            /// </summary>
            public System.IAsyncResult BeginDeleteProductGroupMembers(SAM.Client.UI.AdministrationService.ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> productIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productGroup;
                _args[1] = productIds;
                System.IAsyncResult _result = base.BeginInvoke("DeleteProductGroupMembers", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes DeleteProductGroupMembers. Faults surface here.
            /// </summary>
            public void EndDeleteProductGroupMembers(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteProductGroupMembers", _args, result);
            }
            
            /// <summary>
            /// Sends productId in slot 0. The reply is read by EndGetProductGroup.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroup(int productId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productId;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroup", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to ProductGroup. A null reply is returned as null.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductGroup EndGetProductGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductGroup _result = ((SAM.Client.UI.AdministrationService.ProductGroup)(base.EndInvoke("GetProductGroup", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Both arguments are strings, so the order is enforced only by slot position. Slot 0
            /// holds the name and slot 1 the version.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroupByNameAndVersion(string productGroupName, string version, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productGroupName;
                _args[1] = version;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroupByNameAndVersion", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to ProductGroup. A null reply passes through as null.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductGroup EndGetProductGroupByNameAndVersion(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductGroup _result = ((SAM.Client.UI.AdministrationService.ProductGroup)(base.EndInvoke("GetProductGroupByNameAndVersion", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends productGroup_Id in slot 0. The reply is a ProductGroupReclamationSettings, not
            /// the per-product settings type.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroupReclamation(int productGroup_Id, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productGroup_Id;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroupReclamation", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to ProductGroupReclamationSettings. A null reply is returned as
            /// null.
            /// </summary>
            public SAM.Client.UI.AdministrationService.ProductGroupReclamationSettings EndGetProductGroupReclamation(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.AdministrationService.ProductGroupReclamationSettings _result = ((SAM.Client.UI.AdministrationService.ProductGroupReclamationSettings)(base.EndInvoke("GetProductGroupReclamation", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Slot 0 holds the group and slot 1 the reclamation settings. Both are objects of
            /// different types, so a swap would not compile at the call site but would here in the
            /// array.
            /// </summary>
            public System.IAsyncResult BeginSaveProductGroupReclamation(SAM.Client.UI.AdministrationService.ProductGroup group, SAM.Client.UI.AdministrationService.ProductGroupReclamationSettings reclamation, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = group;
                _args[1] = reclamation;
                System.IAsyncResult _result = base.BeginInvoke("SaveProductGroupReclamation", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SaveProductGroupReclamation. No settings are returned.
            /// </summary>
            public void EndSaveProductGroupReclamation(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SaveProductGroupReclamation", _args, result);
            }
            
            /// <summary>
            /// Sends the productIds collection as the single argument in slot 0. The IAsyncResult
            /// that comes back is what the matching End call for GetProductGroupComputerDetails
            /// must receive.
            /// </summary>
            public System.IAsyncResult BeginGetProductGroupComputerDetails(System.Collections.ObjectModel.ObservableCollection<int> productIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIds;
                System.IAsyncResult _result = base.BeginInvoke("GetProductGroupComputerDetails", _args, callback, asyncState);
                return _result;
            }
        }
    }
}
