/*
 * Builds a tabbed settings window over the property sets held by the manager, so each set can be
 * edited without touching the live objects until OK. Every shown set is deep-copied through a JSON
 * round trip, and its tab edits only that copy. OK pushes each copy back into its original and
 * tells the saver once if any of them reported a change. Cancel just closes, which drops the
 * copies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.JsonExtensions;

namespace WELNEVEL.GisMainFormCore
{
    public partial class CommonPropertiesWindow : RadWindow
    {
        /// <summary>
        /// Pairs each shown original with its editable copy, in tab order; SaveProperties walks it
        /// on OK.
        /// </summary>
        private readonly List<OptionTransaction> _optionsList;

        private readonly ICommonPropertiesManager _propertiesManager;

        private readonly ICommonPropertiesSaver _propertiesSaver;
        public CommonPropertiesWindow(ICommonPropertiesManager manager, ICommonPropertiesSaver propertiesSaver, string title)
        {
            InitializeComponent();
            Header = "Konfigurace " + title;
            _propertiesManager = manager;
            _propertiesSaver = propertiesSaver;
            // Runs before any copy is serialized, so the copies reflect whatever this call leaves
            // in the originals.
            _propertiesManager.PreparePropertiesForSave();
            _optionsList = new List<OptionTransaction>();

            // Only general properties or sets that report plugin info get a tab, which keeps the
            // header lookup in CreatePropertyTab from getting null plugin info.
            manager.CommonProperties.Where(p => p is GeneralProperties || p.GetPluginInfo() != null).ForEach(CreatePropertyTab);

            // With at least two tabs, the tab at index Count / 2 - 1 is marked IsBreak, for
            // example index 1 of 5 or index 2 of 6.
            if (TabControl.Items.Count / 2 - 1 >= 0 && TabControl.Items.Count / 2 - 1 < TabControl.Items.Count)
            {
                RadTabItem item = TabControl.Items[TabControl.Items.Count / 2 - 1] as RadTabItem;
                if (item != null){
                    item.IsBreak = true;
                }
            }
        }

        private void CreatePropertyTab(ICommonProperties property)
        {
            // A set is skipped when none of its public properties is browsable; a property counts
            // as browsable when it has no Browsable attribute or has one set to true.
            if (!property.GetType().GetProperties().Any(p =>
            {
                object[] attributes = p.GetCustomAttributes(typeof(System.ComponentModel.BrowsableAttribute), false);
                return attributes.Length == 0 || !(attributes[0] is System.ComponentModel.BrowsableAttribute) || (attributes[0] as System.ComponentModel.BrowsableAttribute).Browsable;
            })){
                return;
            }
            // TypeNameHandling.All writes runtime type names, so nested values come back as the
            // same concrete types in the copy.
            string jsonSerialized = JsonConvert.SerializeObject((object) property, Formatting.Indented,
                new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Full,
                    ContractResolver = new LayerContractResolver()
                });
            ICommonProperties propertiesCopy =
                JsonConvert.DeserializeObject(jsonSerialized, property.GetType(),
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.All,
                        TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Full,
                        ContractResolver = new LayerContractResolver()
                    }) as ICommonProperties;

            _optionsList.Add(new OptionTransaction
            {
                Original = property,
                Copy = propertiesCopy
            });

            RadTabItem tabItem = new RadTabItem();
            // Plugin sets are titled from their plugin info.
            tabItem.Header = (property is GeneralProperties) ? "Základní" : (object) property.GetPluginInfo().Title;


            // A set with its own control is edited there, bound to the copy; otherwise a grouped
            // property grid edits the copy.
            if (property.GetControl() != null)
            {
                UserControl control = property.GetControl();
                control.DataContext = propertiesCopy;
                tabItem.Content = control;
            }
            else
            {
                tabItem.Content = new RadPropertyGrid
                {
                    Item = propertiesCopy,
                    IsGrouped = true,
                    NestedPropertiesVisibility = Visibility.Visible,
                    EditorTemplateSelector = new FieldTemplateSelector()
                };
            }

            TabControl.Items.Add(tabItem);
        }

        private void SaveProperties()
        {
            bool change = false;
            // The call comes before "|| change", so every original is updated even after an
            // earlier one reported a change.
            _optionsList.ForEach(transaction => change = transaction.Original.UpdateCommonProperties(transaction.Copy) || change);
            if (change)
            {
               _propertiesSaver.PropertiesChanged();
            }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            SaveProperties();
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
