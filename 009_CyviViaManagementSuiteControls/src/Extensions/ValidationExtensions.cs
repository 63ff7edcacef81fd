/*
 * Attaches a validation message to any framework element by binding its Tag two-way to a
 * CustomValidation object, then switches that object's error state on demand. SetValidation must
 * run first, because RaiseValidationError and ClearValidationError look up the Tag binding and do
 * nothing when it is missing.
 */
namespace CyviVia.ManagementSuite.Controls.Extensions
{
    using System.Windows;
    using System.Windows.Data;

    public static class ValidationExtensions
    {
        /// <summary>
        /// Replaces any binding already on Tag, and the message lives in the new CustomValidation
        /// source.
        /// </summary>
        public static void SetValidation(
            this FrameworkElement frameworkElement,
            string message)
        {
            CustomValidation customValidation = new CustomValidation(message);
            Binding binding = new Binding("ValidationError");
            binding.Mode = BindingMode.TwoWay;
            binding.NotifyOnValidationError = true;
            binding.ValidatesOnExceptions = true;
            binding.Source = customValidation;
            frameworkElement.SetBinding(FrameworkElement.TagProperty, binding);
        }

        public static void RaiseValidationError(
            this FrameworkElement frameworkElement)
        {
            var bindingExpression =
                frameworkElement.GetBindingExpression(FrameworkElement.TagProperty);
            if (bindingExpression != null)
            {
                ((CustomValidation)bindingExpression.DataItem).ShowErrorMessage = true;
                // Writes Tag back to the source, so an exception thrown by that write surfaces as
                // a validation error on the element, because ValidatesOnExceptions is set.
                bindingExpression.UpdateSource();
            }
        }

        public static void ClearValidationError(
            this FrameworkElement frameworkElement)
        {
            var bindingExpression =
                frameworkElement.GetBindingExpression(FrameworkElement.TagProperty);
            if (bindingExpression != null)
            {
                ((CustomValidation)bindingExpression.DataItem).ShowErrorMessage = false;
                bindingExpression.UpdateSource();
            }
        }
   }
}
