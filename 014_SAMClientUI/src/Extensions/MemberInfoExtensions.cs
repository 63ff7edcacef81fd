using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Attribute lookups on reflected members.
    /// </summary>
    public static class MemberInfoExtensions
    {
        #region Methods

        /// <summary>Determines whether the specified property has the attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="member">The member.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <param name="inherit">if set to <c>true</c> [inherit].</param>
        /// <returns><c>true</c> if the specified property has the attribute; otherwise, <c>false</c>.</returns>
        public static bool HasAttribute<TAttribute>(this MemberInfo member, bool includeAttributeSubClasses, bool inherit) where TAttribute : Attribute
        {
            // Enumerates the attributes that match; the caller's flags pass straight through.
            return member.GetAttributes<TAttribute>(includeAttributeSubClasses, inherit).Count() > 0;
        }

        /// <summary>Gets the attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="member">The member.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <param name="inherit">if set to <c>true</c> [inherit].</param>
        /// <returns>IEnumerable&lt;TAttribute&gt;.</returns>
        public static IEnumerable<TAttribute> GetAttributes<TAttribute>(this MemberInfo member, bool includeAttributeSubClasses, bool inherit) where TAttribute : Attribute
        {
            // Without subclasses the match is on the exact type, so a derived attribute is
            // skipped.
            if (!includeAttributeSubClasses)
            {
                return member
                   .GetCustomAttributes(inherit)
                   .Where(mi => mi.GetType().Equals(typeof(TAttribute)))
                   .Cast<TAttribute>();
            }
            // With subclasses, both the exact type and any derived type match. Interfaces do not,
            // since IsSubclassOf only follows class inheritance.
            return member
                  .GetCustomAttributes(inherit)
                  .Where(mi => (mi.GetType().Equals(typeof(TAttribute)) || mi.GetType().IsSubclassOf(typeof(TAttribute))))
                  .Cast<TAttribute>();
        }

        /// <summary>
        /// Gets the first attribute.
        /// </summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="member">The member.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <returns>TAttribute.</returns>
        public static TAttribute GetFirstAttribute<TAttribute>(this MemberInfo member, bool includeAttributeSubClasses) where TAttribute : Attribute
        {
            // This overload always ignores inherited attributes.
            return member.GetFirstAttribute<TAttribute>(includeAttributeSubClasses, false);
        }

        /// <summary>Gets the first attribute.</summary>
        /// <typeparam name="TAttribute">The type of the T attribute.</typeparam>
        /// <param name="member">The member.</param>
        /// <param name="includeAttributeSubClasses">if set to <c>true</c> [include attribute sub classes].</param>
        /// <param name="inherit">if set to <c>true</c> [inherit].</param>
        /// <returns>TAttribute.</returns>
        public static TAttribute GetFirstAttribute<TAttribute>(this MemberInfo member, bool includeAttributeSubClasses, bool inherit) where TAttribute : Attribute
        {
            // Returns null when nothing matches.
            return member.GetAttributes<TAttribute>(includeAttributeSubClasses, inherit).FirstOrDefault();
        }

        #endregion Methods
    }
}
