using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using SAM.Client.UI.Attributes;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Reflection and serialization helpers that work on the runtime type of any object.
    /// </summary>
    public static class ObjectExtensions
    {
        #region Methods

        /// <summary>Gets the attributes.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns>TAttribute[].</returns>
        public static TAttribute[] GetAttributes<TAttribute>(this object source) where TAttribute : Attribute
        {
            // Inherited attributes are ignored by default.
            return GetAttributes<TAttribute>(source, false);
        }

        /// <summary>Gets the attributes.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="inherit">if set to <c>true</c> [inherit].</param>
        /// <returns>TAttribute[].</returns>
        public static TAttribute[] GetAttributes<TAttribute>(this object source, bool inherit) where TAttribute : Attribute
        {
            // Looks only at the object's runtime type, never its members; a null source throws.
            // GetCustomAttributes with a type returns an array of that type, so the cast yields an
            // array, empty when none match.
            return source.GetType().GetCustomAttributes(typeof(TAttribute), inherit) as TAttribute[];
        }

        /// <summary>Gets the first attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns>TAttribute.</returns>
        public static TAttribute GetFirstAttribute<TAttribute>(this object source) where TAttribute : Attribute
        {
            return source.GetAttributes<TAttribute>().FirstOrDefault();
        }

        /// <summary>Gets the first attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <returns>TAttribute.</returns>
        public static TAttribute GetFirstAttribute<TAttribute>(this object source, bool includeAttributeSubClasses) where TAttribute : Attribute
        {
            // The bool here binds to inherit, not to subclass matching. The reflection call
            // already returns derived attribute types regardless.
            return source.GetAttributes<TAttribute>(includeAttributeSubClasses).FirstOrDefault();
        }

        /// <summary>Gets the properties with attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="obj">The object.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <returns>PropertyInfo[].</returns>
        public static PropertyInfo[] GetPropertiesWithAttribute<TAttribute>(this object obj, bool includeAttributeSubClasses) where TAttribute : Attribute
        {
            return GetPropertiesWithAttribute<TAttribute>(obj, includeAttributeSubClasses, false);
        }

        /// <summary>Gets the properties with attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="obj">The object.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <param name="inherit">if set to <c>true</c> [inherit].</param>
        /// <returns>PropertyInfo[].</returns>
        public static PropertyInfo[] GetPropertiesWithAttribute<TAttribute>(this object obj, bool includeAttributeSubClasses, bool inherit) where TAttribute : Attribute
        {
            // Only public instance properties are searched, since GetProperties is called without
            // binding flags.
            return obj.GetType().GetProperties().Where(p => p.HasAttribute<TAttribute>(includeAttributeSubClasses, inherit)).ToArray();
        }

        /// <summary>Gets the properties with sam filter control attributes.</summary>
        /// <param name="obj">The object.</param>
        /// <returns>PropertyInfo[].</returns>
        public static PropertyInfo[] GetPropertiesWithSAMFilterControlAttributes(this object obj)
        {
            // Filter-control properties are sorted by their attribute's Order, derived attributes
            // included. OrderBy is stable, so equal Order values keep reflection order.
            return obj.GetPropertiesWithAttribute<SAMFilterControlAttribute>(true, true).OrderBy(pi => pi.GetFirstAttribute<SAMFilterControlAttribute>(true, true).Order).ToArray();
        }

        /// <summary>To the json string.</summary>
        /// <param name="toSerialize">To serialize.</param>
        /// <returns>string.</returns>
        public static string ToJsonString(this object toSerialize)
        {
            string s;
            // The serializer is built for the runtime type, so the type and its members must be
            // data-contract serializable or WriteObject throws.
            var serializer = new DataContractJsonSerializer(toSerialize.GetType());

            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, toSerialize);
                byte[] b = ms.ToArray();
                // DataContractJsonSerializer writes UTF-8 by default, so the bytes are decoded
                // with the same encoding.
                s = Encoding.UTF8.GetString(b, 0, b.Length);
                ms.Close();
            }

            return s;
        }

        /// <summary>To the key value pair.</summary>
        /// <typeparam name="TKey">The type of the T key.</typeparam>
        /// <typeparam name="TValue">The type of the T value.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns>KeyValuePair&lt;TKey, TValue&gt;.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        public static KeyValuePair<TKey, TValue> ToKeyValuePair<TKey, TValue>(this object source)
        {
            // A null is rejected explicitly, because the is test below would also fail for null
            // and give a less specific error.
            if (source == null)
            {
                throw new ArgumentNullException(string.Format("source cannot be null; it must be a KeyValuePair<{0}, {1}>", typeof(TKey).Name, typeof(TValue).Name));
            }
            // Only a boxed KeyValuePair of exactly these type arguments is accepted; no conversion
            // is attempted.
            if (!(source is KeyValuePair<TKey, TValue>))
            {
                throw new ArgumentException(string.Format("source must be a KeyValuePair<{0}, {1}>", typeof(TKey).Name, typeof(TValue).Name));
            }
            return (KeyValuePair<TKey, TValue>)source;
        }

        #endregion Methods
    }
}
