using System;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Each Create method commits a new delivery method of the given type and throws if the commit
    /// fails.
    /// </summary>
    public class DeliveryMethodFactory
    {
        /// <summary>
        /// Gets a reference to a new Push Delivery Method object.
        /// </summary>
        /// <param name="name">Name of the delivery method.</param>
        public static IDeliveryMethod CreatePushMethod(string name)
        {
            return CreateNewMethod(name, DELIVERY_METHODS.PUSH);
        }

        /// <summary>
        /// Gets a reference to a new Pull Delivery Method object.
        /// </summary>
        /// <param name="name">Name of the delivery method.</param>
        public static IDeliveryMethod CreatePullMethod(string name)
        {
            return CreateNewMethod(name, DELIVERY_METHODS.PULL);
        }
        
        /// <summary>
        /// Gets a reference to a new Push/Pull Delivery Method object.
        /// </summary>
        /// <param name="name">Name of the delivery method.</param>
        public static IDeliveryMethod CreatePSPMethod(string name)
        {
            return CreateNewMethod(name, DELIVERY_METHODS.PUSH_AND_PULL);
        }

        /// <summary>
        /// Gets a reference to a new Multicast Delivery Method object.
        /// </summary>
        /// <param name="name">Name of the delivery method.</param>
        public static IDeliveryMethod CreateMulticastMethod(string name)
        {
            return CreateNewMethod(name, DELIVERY_METHODS.MULTICAST);
        }

        public static IDeliveryMethod LoadDeliveryMethod(int id)
        {
            return new DeliveryMethod(id);
        }

        #region Private Methods

        /// <summary>
        /// Gets a reference to a new Delivery Method object.
        /// </summary>
        /// <param name="name">Name of the delivery method.</param>
        /// <param name="type">Type of the delivery method.</param>
        private static IDeliveryMethod CreateNewMethod(string name, DELIVERY_METHODS type)
        {
            // need a valid connection string
            DeliveryMethod method = new DeliveryMethod(DBCache.db.ConnectionString);
            method.Name = name;
            method.Type = type;

            if (method.Commit() == false)
            {
                // A failed commit is thrown as a plain Exception with no further detail.
                throw new Exception("CreateNewMethod failed");
            }

            return method;
        }

        #endregion
    }
}
