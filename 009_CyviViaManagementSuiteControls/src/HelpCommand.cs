using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using System.IO;
using System.Windows.Controls.Primitives;

namespace CyviVia.ManagementSuite.Controls
{
    /// <summary>
    /// Constructor to create and command Help
    /// <!--This class inherits the ICommand interface. ICommand defines the event ﻿CanExecuteChanged, the event handler Execute() and
    /// the method ﻿CanExecute()﻿.-->
    /// </summary>
    public class HelpCommand : ICommand
    {
        /// <summary>
        /// Constructor to create commands to execute instead of as event handlers. 
        /// </summary>
        public HelpCommand()
        {
            // This will be a static object because it does not depend on any data bindings or user options to function.
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }

        /// <summary>
        /// This will set the HelpTopic
        /// <value>HelpTopic property gets/sets the value of the HelpTopicText.</value>
        /// </summary>
        public string HelpTopicText { get; set; }

        /// <summary>
        /// This will set the HelpBasePath for the help file based on where the application is being ran from
        /// <value>HelpBasePath property gets/sets the parent directory of the Help file location.</value>
        /// </summary>
        public string HelpBasePath { get; set; }

        /// <summary>
        /// This returns what occurs when help command can be run or not
        /// </summary>
        /// <param name="parameter">This gets the parameters to check whether help can be run or not</param>
        /// <returns>Return true, if you can Execute help, false, if you cannot Execute help</returns>
        public bool CanExecute(object parameter)
        {
            if (string.IsNullOrEmpty(HelpBasePath))
                return false;

            return !string.IsNullOrEmpty(HelpTopicText);
        }

        /// <summary>
        /// This is the event handler that describes which action to take when help is executed
        /// <!-- The Execute() event handler defines the method that loads the helpfile and HelpTopic.-->
        /// </summary>
        /// <param name="parameter">This gets the parameters to define which Execute command to run</param>
        public void Execute(object parameter)
        {
            try
            {
                if (string.IsNullOrEmpty(HelpBasePath) || string.IsNullOrEmpty(HelpTopicText))
                    return;

                // Initialize Help instance
                Assembly assembly = Assembly.LoadFrom(Path.Combine(Utils.Utilities.LDMAinPath(), "CyviVia.ManagementSuite.WinConsole.Help.dll"));
                Type objType = assembly.GetType("CyviVia.ManagementSuite.WinConsole.Help.HtmlHelp");
                object obj = Activator.CreateInstance(objType);

                // Invoke the ShowHelp(helpTopic) method               
                MethodInfo method = objType.GetMethod("ShowHelp", BindingFlags.Instance | BindingFlags.Public, null, new System.Type[] { typeof(string) }, null);
                method.Invoke(obj, new object[] {this.HelpBasePath + this.HelpTopicText });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This is the event handler that gets triggered when the help command is run
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
