using System;
using System.Reflection;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ldPropertySheet;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    // What a person sees of a property sheet: its pages by class and the controls on them by name.
    public static class Sheet
    {
        public static Control Page(this ldPropertySheetDialog sheet, Type page)
        {
            return (Control)sheet.ControlHash[page.FullName];
        }

        // The control of that name on a page or form (the first, walking the controls in order), else the page's field of
        // that name (controls built without a Name).
        public static T Named<T>(this Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            return found.Length > 0 ? (T)found[0] : parent.Field<T>(name);
        }

        public static T Field<T>(this object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }
    }
}
