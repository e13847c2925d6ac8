/*
 * Builds a new map context menu on every call, so each caller gets its own controls. It has two
 * items whose Command properties are bound one-way, by path, to the shared
 * OrGISProxy.OrGISStaticInstance: the first to ZoomToFeatureCmd and the second to
 * SelectFeatureCmd. Both items pass the integer 0 as their command parameter. Because the command
 * is bound by path rather than read once, a menu item will use a replacement command object if the
 * proxy raises a change for that property.
 */
using GisPublicContracts.Graphic.Features;
using GisPublicContracts.Graphic.FireUnit;

namespace GisPublicContracts.Graphic.Features
{
    public class FeaturesMapContextMenu
    {
        public static System.Windows.Controls.ContextMenu GetContextMenu()
        {
           var contextMenu = new System.Windows.Controls.ContextMenu();
            var itemZoom= new System.Windows.Controls.MenuItem();
                itemZoom.Header = "Příblížit";
                itemZoom.CommandParameter = 0;
                itemZoom.SetBinding(System.Windows.Controls.MenuItem.CommandProperty, new System.Windows.Data.Binding
                {
                    Source = OrGISProxy.OrGISStaticInstance,
                    Path = new System.Windows.PropertyPath("ZoomToFeatureCmd"),
                    Mode = System.Windows.Data.BindingMode.OneWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });
            contextMenu.Items.Add(itemZoom);

            var itemSelect = new System.Windows.Controls.MenuItem();
            itemSelect.Header = "Vybrat";
               itemSelect.CommandParameter = 0;
            itemSelect.SetBinding(System.Windows.Controls.MenuItem.CommandProperty, new System.Windows.Data.Binding
            {
                Source = OrGISProxy.OrGISStaticInstance,
                Path = new System.Windows.PropertyPath("SelectFeatureCmd"),
                Mode = System.Windows.Data.BindingMode.OneWay,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            });
            contextMenu.Items.Add(itemSelect);
            return contextMenu;
        }
    }

    
}
