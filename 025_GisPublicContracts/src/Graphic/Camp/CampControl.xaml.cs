/*
 * Code-behind for the camp user control. It loads its XAML and publishes the list of camp property
 * names that callers bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;

namespace GisPublicContracts.Graphic.Camp
{
    /// <summary>
    /// Interaction logic for CampControl.xaml
    /// </summary>
    public partial class CampControl : UserControl
    {
        /// <summary>
        /// A new list is built on every read. "Address" and "Note" are each listed twice, so the
        /// list holds 17 entries.
        /// </summary>
        public static List<string> BindingProperties { get => new List<string>
        {
             "StartTime", "EndTime", "Name", "Note", "Address", "SubTypeName", "ResponsibleLegalEntity", "ResponsiblePerson", "Contact", "SecondContact", "AdultCount", "ChildrenCount",
             "Address", "Note", "GenericTermAction","TypeId","Camp"
        }; }

        public CampControl()
        {
            InitializeComponent();                
        }
    }
}
