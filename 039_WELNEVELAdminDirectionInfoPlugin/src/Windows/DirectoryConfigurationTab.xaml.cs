/*
 * Configuration tab where the user reorders directions and creates new ones by dragging catalog
 * layers onto its tree view. DragOver only decides whether a drop is allowed and how the drag
 * visual reads. Drop rebuilds the same drop data, then either moves an existing direction within
 * the shared collection or asks the view model to create one from a map-server, feature or SQL
 * layer. Reorder targets come from DropInfo.ReorderIndex, and a newly created direction is moved
 * from the end of the list to where it was dropped.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.AdminDirectionInfoPlugin.Models;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.DirectionInfoPlugin;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using DragDropManager = Telerik.Windows.DragDrop.DragDropManager;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using WELNEVEL.DirectionInfoPlugin.Models.Enums;

namespace WELNEVEL.AdminDirectionInfoPlugin.Windows;

/// <summary>
///     Interakční logika pro DirectoryConfigurationTab.xaml
/// </summary>
public partial class DirectoryConfigurationTab : UserControl, IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider;
    private AdminDirectionInfoViewModel _adminDirectionInfoViewModel = null!;
    private DirectionInfoPluginProperties _properties = null!;

    public DirectoryConfigurationTab(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// InitializeComponent runs here rather than in the constructor, so the tree view exists only
    /// after imports are satisfied. The handlers are attached after it, and the true argument makes
    /// them receive drag events already marked handled.
    /// </summary>
    public void OnImportsSatisfied()
    {
        _adminDirectionInfoViewModel = _serviceProvider.GetService<AdminDirectionInfoViewModel>()!;
        _properties = _serviceProvider.GetService<DirectionInfoPluginProperties>()!;
        InitializeComponent();
        DragDropManager.AddDragOverHandler(DirectionsTreeView, DragOver, true);
        DragDropManager.AddDropHandler(DirectionsTreeView, Drop, true);
    }

    /// <summary>
    /// Acts only on the Telerik tree-view payload; other drags are left untouched.
    /// </summary>
    private void DragOver(object sender, DragEventArgs e)
    {
        if (DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is not TreeViewDragDropOptions options)
        {
            return;
        }
        
        // These are the defaults for an accepted drop. The layer cases below keep them, directions
        // override them, and refusals reset them.
        e.Effects = System.Windows.DragDropEffects.Copy;
        options.DropAction = DropAction.Move;

        if (options.DragVisual is not TreeViewDragVisual dragVisual)
        {
            return;
        }
        
        dragVisual.DropTargetTemplate = new DataTemplate();

        if (!dragVisual.IsDropPossible)
        {
            dragVisual.DropActionText = "Nelze přesunout";
        }


        // An empty drag has nothing to drop, so it is refused.
        if (options.DraggedItems.FirstOrDefault() is not { } draggedItem)
        {
            e.Effects = System.Windows.DragDropEffects.None;
            options.DropAction = DropAction.None;
            dragVisual.IsDropPossible = false;
            dragVisual.DropTargetTemplate = new DataTemplate();
            dragVisual.DropActionText = "Nelze přesunout";

            return;
        }

        var dropInfo = new DropInfo
        {
            DraggedItem = draggedItem,
            DropPosition = options.DropPosition
        };

        if (options.DropTargetItem != null)
        {
            dropInfo.DropTargetItem = options.DropTargetItem.Item;
            dropInfo.Index = options.DropTargetItem.Index;
        }

        // Only drops before or after an item, or on empty space, are allowed; a drop inside an
        // item is refused.
        if (dropInfo.DropPosition == DropPosition.Inside && dropInfo.DropTargetItem != null)
        {
            e.Effects = System.Windows.DragDropEffects.None;
            options.DropAction = DropAction.None;
            dragVisual.IsDropPossible = false;
            dragVisual.DropTargetTemplate = new DataTemplate();
            dragVisual.DropActionText = "Nelze přesunout";

            return;
        }

        switch (dropInfo.DraggedItem)
        {
            case DirectionInfoPlugin.Models.Direction:
                e.Effects = System.Windows.DragDropEffects.Move;
                options.DropAction = DropAction.Copy;
                return;
            // Map, feature and SQL layers are accepted; Drop handles each.
            case ArcGISServerMapServerLayer:
            case ArcGISServerFeatureLayer:
            case SQLLayer:
                break;
            // Any other dragged type cannot become a direction.
            default:
                e.Effects = System.Windows.DragDropEffects.None;
                options.DropAction = DropAction.None;
                dragVisual.IsDropPossible = false;
                dragVisual.DropTargetTemplate = new DataTemplate();
                dragVisual.DropActionText = "Nelze přesunout";
                break;
        }
    }

    /// <summary>
    /// Unsupported dragged types match no case in the switch and change nothing.
    /// </summary>
    private void Drop(object sender, DragEventArgs e)
    {
        if (DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) is not TreeViewDragDropOptions options)
        {
            return;
        }

        if (options.DraggedItems.FirstOrDefault() is not { } draggedItem)
        {
            return;
        }

        var dropInfo = new DropInfo
        {
            DraggedItem = draggedItem,
            DropPosition = options.DropPosition
        };

        if (options.DropTargetItem != null)
        {
            dropInfo.DropTargetItem = options.DropTargetItem.Item;
            dropInfo.Index = options.DropTargetItem.Index;
        }

        // Lets the code after the switch tell whether a layer case added a direction.
        int countBefore = _properties.Directions.Count;
        switch (dropInfo.DraggedItem)
        {
            case DirectionInfoPlugin.Models.Direction direction:
            {
                // A dragged direction that is not in this list is ignored.
                DirectionInfoPlugin.Models.Direction? nDirection = _properties.Directions.FirstOrDefault(d => d == direction);

                if (nDirection != null)
                {
                    int indexMove = _properties.Directions.IndexOf(nDirection);
                    int countDatasource = _properties.Directions.Count;
                    // With A, B, C, D, dragging A (index 0) after C (Index 2) gives 3, shifted to
                    // 2, so Move(0, 2) yields B, C, A, D. A drop on empty space gives count 4,
                    // shifted to 3, which moves A to the end.
                    int indexDrop = dropInfo.ReorderIndex(indexMove, countDatasource);
                    _properties.Directions.Move(indexMove, indexDrop < countDatasource ? indexDrop : indexDrop - 1);
                }

                return;
            }
            case ArcGISServerMapServerLayer arcGISServerMapServerLayer:
                {
                    // Only map-server layers with a name, a URL and the literal Type "Feature
                    // Layer" become directions. Null attributes reach the view model as a null
                    // list, which yields only the "-" placeholder.
                    if (arcGISServerMapServerLayer.Name != null && arcGISServerMapServerLayer.Url != null && arcGISServerMapServerLayer.Type.Equals("Feature Layer"))
                    {
                        _adminDirectionInfoViewModel.CreateDirectionInfo(
                           arcGISServerMapServerLayer.Name,
                           arcGISServerMapServerLayer.Url,
                           arcGISServerMapServerLayer.Attributes?.Select(p => p.Name).ToList()!,
                           arcGISServerMapServerLayer.GetTokenUrl!,
                            arcGISServerMapServerLayer.NetworkCredentials!);
                    }

                    break;
                }

            case ArcGISServerFeatureLayer arcGISServerFeatureLayer:
            {
                // Same rule as the map-server case: a name, a URL and a Type of "Feature Layer"
                // are required.
                if (arcGISServerFeatureLayer.Name!= null && arcGISServerFeatureLayer.Url != null && arcGISServerFeatureLayer.Type.Equals("Feature Layer"))
                {
                        
                    _adminDirectionInfoViewModel.CreateDirectionInfo(
                        arcGISServerFeatureLayer.Name, 
                        arcGISServerFeatureLayer.Url, 
                        arcGISServerFeatureLayer.Attributes.Select(p => p.Name).ToList()!,
                        arcGISServerFeatureLayer.GetTokenUrl!,
                        arcGISServerFeatureLayer.NetworkCredentials!);
                }

                break;
            }

            case SQLLayer sqlLayer:
            {
                if (sqlLayer.Name != null && sqlLayer.ConnectionString != null && sqlLayer.TableName != null && sqlLayer.XAttribute != null && sqlLayer.YAttribute != null)
                {
                    // The layer's EPSG code and database type are mapped to the direction plugin's
                    // enums by name. If either name is missing from the target enum, TryParse
                    // fails and no direction is created.
                    if(Enum.TryParse(sqlLayer.DbEpsgCode.ToString(), out EpsgCodes epsgCode))
                    {
                        if (Enum.TryParse(sqlLayer.DbType.ToString(), out SqlDbType dbType))
                        {
                            _adminDirectionInfoViewModel.CreateDirectionInfo(
                                sqlLayer.Name,
                                sqlLayer.ConnectionString,
                                sqlLayer.TableName,
                                sqlLayer.XAttribute!,
                                sqlLayer.YAttribute!,
                                dbType,
                                epsgCode);
                        }
                    }
                }

                break;
            }
        }

        // A newly created source is added at the end and then moved to the drop position. A
        // reorder that has already returned never reaches this code, nor does a drop that created
        // nothing.
        if (dropInfo.DropTargetItem is DirectionInfoPlugin.Models.Direction && _properties.Directions.Count > countBefore)
        {
            // With A, B, C and a layer dropped before B (Index 1), the new N sits at index 3 of 4.
            // ReorderIndex(3, 4) gives 1, so Move(3, 1) yields A, N, B, C. Dropping after C gives
            // 3, leaving N in place.
            int countDatasource = _properties.Directions.Count;
            int indexDrop = dropInfo.ReorderIndex(countDatasource - 1, countDatasource);
            _properties.Directions.Move(countDatasource - 1, indexDrop < countDatasource ? indexDrop : indexDrop - 1);
        }
    }
}
