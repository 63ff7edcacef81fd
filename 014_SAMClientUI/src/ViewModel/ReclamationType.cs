namespace SAM.Client.UI.ViewModel {
    
    /// <summary>
    /// The reclamation is being selected from a ProductGroup or a Product (rule_task)
    /// </summary>
    public enum ReclamationType {
        /// <summary>
        /// The selected reclamation will be from a ProductGroup
        /// </summary>
        NormalizedProduct,
        /// <summary>
        /// The selected reclamation will be from a Product (where rule_task is NULL)
        /// </summary>
        Product,
        /// <summary>
        /// The selected reclamation will be a task
        /// </summary>
        Task
    }

    /// <summary>
    /// The allocation is being selected from a ComputerGroup, a ProductGroup or a Product (rule_task)
    /// </summary>
    public enum AllocationType {
        /// <summary>
        /// The selected allocation will be from a ComputerGroup
        /// </summary>
        ComputerGroup,
        /// <summary>
        /// The selected allocation will be from a ProductGroup
        /// </summary>
        NormalizedProduct,
        /// <summary>
        /// The selected allocation will be from a Product (where rule_task is NULL)
        /// </summary>
        Product
    }
}
