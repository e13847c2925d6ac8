/*
 * Backs the auto-notice configuration window by turning layers dropped onto two tree views into
 * entries of the shared AutoNoticeModel. Map-service feature layers become FeatureInfo items, and
 * PostgreSQL or Oracle SQL layers become SqlInfo items. The constructor only resolves the model.
 * OnImportsSatisfied must run afterwards to get the window and plugin properties and to attach the
 * drag handlers to the window's tree views. Each drag-over handler checks the first dragged item
 * and sets DropAction to Move, and the matching drop handler creates an entry only for that
 * action. Commands remove entries, pick a sound file and test an SQL entry. Before the properties
 * save, the model's collections are copied into them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using WELNEVEL.AutoNoticePlugin.Model;
using WELNEVEL.AutoNoticePlugin.Windows;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;
using WELNEVEL.CatalogModel.Model.ArcGISServerModel.JSONModel;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.InfoSqlUtils;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Telerik.Windows;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using DragDropEffects = System.Windows.DragDropEffects;
using SQLDBType = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.SQLDBType;

namespace WELNEVEL.AutoNoticePlugin;

public class ConfigViewModel : IPartImportsSatisfiedNotification
{
	private readonly IServiceProvider         _serviceProvider;

	private ICommand _openDialogAndSaveSoundCmd;
	private AutoNoticePluginProperties _properties;
	private ICommand _removeCmd;
	private ICommand _removeSqlCmd;
	/// <summary>
	/// Set in OnImportsSatisfied; its FeatureTab and SqlTab tree views are where the drag handlers
	/// are attached.
	/// </summary>
	private AutoNoticeConfigWindow _window;
	private ICommand _sqlInfoTextCmd;

	public AutoNoticeModel Model { get; private set; }

	public ICommand OpenDialogAndSaveSoundCmd
	{
		get
		{
			// Created on first access and cached by ??=, so every binding shares one instance. The
			// chosen file goes to the currently selected SQL entry, not to a feature.
			return _openDialogAndSaveSoundCmd ??= new RelayCommand(o =>
			{
				var dialog = new OpenFileDialog()
				             {
					             Filter = "wav soubory | *.wav",
					             Title = "Vyberte soubor"
				             };

				bool? result = dialog.ShowDialog();

				// ShowDialog returns a nullable bool, and only true (file confirmed) updates the
				// path; cancel or null leaves the existing path as it was.
				if (result.HasValue && result.Value)
				{
					Model.SelectedSql.SoundPath = dialog.FileName;
				}
			});
		}
	}

	public AutoNoticePluginProperties Properties => _properties;

	public ICommand RemoveFeatureCmd
	{
		get
		{
			return _removeCmd ??= new RelayCommand(o =>
			{
				// The command parameter comes from the binding, and anything that is not a
				// FeatureInfo is ignored.
				if (o is FeatureInfo featureInfo)
				{
					Model.FeatureCollection.Remove(featureInfo);
				}
			});
		}
	}

	public ICommand RemoveSqlCmd
	{
		get
		{
			return _removeSqlCmd ??= new RelayCommand(o =>
			{
				if (o is SqlInfo sqlInfo)
				{
					Model.SqlCollection.Remove(sqlInfo);
				}
			});
		}
	}

	public ICommand SqlInfoTextCmd
	{
		get
		{
			return _sqlInfoTextCmd ??= new RelayCommand(async o =>
			{
				if (o is SqlInfo sqlInfo)
				{
					// The test returns a pair: Key is written to TestResult and Value to TestText
					// on the same SqlInfo once the await completes.
					var x = await SqlInfoDbLoader.TestSqlInfoAsync(sqlInfo);
					sqlInfo.TestResult = x.Key;
					sqlInfo.TestText   = x.Value;
				}
			});
		}
	}

	public ConfigViewModel(IServiceProvider serviceProvider)
	{
		_serviceProvider = serviceProvider;

		// Resolved here rather than in OnImportsSatisfied, so the commands and bindings have a
		// model as soon as the view model exists.
		Model = _serviceProvider.GetService<AutoNoticeModel>()!;
	}

	public void OnImportsSatisfied()
	{
		_window = _serviceProvider.GetService<AutoNoticeConfigWindow>()!;

		_properties = _serviceProvider.GetService<AutoNoticePluginProperties>()!;
		// From this subscription on, every save first runs PropertiesOnPrepareForSave, which
		// snapshots the current collections.
		_properties.PrepareForSave += PropertiesOnPrepareForSave;

		// The final true makes the handlers also receive drag events that another handler has
		// already marked handled.
		DragDropManager.AddDragOverHandler(_window.FeatureTab.TreeView,
		                                   (sender, e) => { DragOverFeature(sender, e); }, true);

		DragDropManager.AddDropHandler(_window.FeatureTab.TreeView,
		                               (sender, e) => { DropFeature(sender, e); }, true);

		DragDropManager.AddDragOverHandler(_window.SqlTab.SqlInfoTreeView,
		                                   (sender, e) => { DragOverSql(sender, e); }, true);

		DragDropManager.AddDropHandler(_window.SqlTab.SqlInfoTreeView,
		                               (sender, e) => { DropSql(sender, e); }, true);
	}

	private void CreateFeature(ArcGISServerMapServerLayer layer)
	{
		// Only the attribute names are kept, so Attributes is a list of strings and not the
		// layer's attribute objects.
		var featureInfo = new FeatureInfo
		                  {
			                  Name   = layer.Name,
			                  Url    = layer.Url,
			                  Attributes = layer.Attributes.Select(x => x.Name).ToList()
		                  };

		Model.FeatureCollection.Add(featureInfo);
	}

	private void CreateSql(SQLLayer sqlLayer)
	{
		// Every dropped layer gets an empty GeometryColumn and UseOracleHint false, whatever its
		// DbType. The X, Y and label columns come from the layer's X, Y and search attributes.
		var sqlInfo = new SqlInfo
		              {
			              DisplayName      = sqlLayer.Name,
			              ConnectionString = sqlLayer.ConnectionString,
			              DbType           = sqlLayer.DbType,
			              TableName        = sqlLayer.TableName,
			              Columns = new(sqlLayer.Columns.Select(x => new
			                                                    SqlInfoColumn(x))),
			              GeometryColumn = "",
			              XColumn        = sqlLayer.XAttribute,
			              YColumn        = sqlLayer.YAttribute,
			              LabelColumn    = sqlLayer.SearchAttribute,
			              DbEpsgCode     = sqlLayer.DbEpsgCode,
			              UseOracleHint  = false
		              };

		Model.SqlCollection.Add(sqlInfo);
	}

	private void
		DragOverFeature
		(object sender,
		 DragEventArgs e)
	{
		// Null when the drag payload is not a tree view drag; the pattern check below then returns
		// without touching the effects.
		TreeViewDragDropOptions options =
			DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as
				TreeViewDragDropOptions;

		if (options?.DragVisual is not TreeViewDragVisual visual)
		{
			return;
		}

		// Only the first dragged item decides, and its Type must equal "Feature Layer" exactly. A
		// multi-selection that starts with a feature layer is accepted even if later items are
		// not.
		if (options.DraggedItems.FirstOrDefault() is ArcGISServerMapServerLayer layer && layer.Type == "Feature Layer")
		{
			visual.IsDropPossible     = true;
			e.Effects                 = DragDropEffects.Copy;
			// The visible effect is Copy, but DropAction is set to Move because DropFeature
			// creates an entry only for Move.
			options.DropAction        = DropAction.Move;
			visual.DropActionText     = "Přidat";
			visual.DropTargetTemplate = new();
		}
		else
		{
			visual.IsDropPossible     = false;
			e.Effects                 = DragDropEffects.None;
			visual.DropActionText     = "Zde nelze přesunout";
			visual.DropTargetTemplate = new();
		}
	}

	private void
		DragOverSql
		(object sender,
		 DragEventArgs e)
	{
		TreeViewDragDropOptions options =
			DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as
				TreeViewDragDropOptions;

		if (options?.DragVisual is not TreeViewDragVisual visual)
		{
			return;
		}

		var obj = options.DraggedItems.FirstOrDefault();

		// The PostgreSQL and Oracle branches set identical state; a SQLLayer with any other
		// DbType, or any other object, falls to the rejecting branch.
		if (obj is SQLLayer { DbType: SQLDBType.PostgreSQL })
		{
			visual.IsDropPossible     = true;
			e.Effects                 = DragDropEffects.Copy;
			options.DropAction        = DropAction.Move;
			visual.DropActionText     = "Přidat";
			visual.DropTargetTemplate = new();
		}
		else if (obj is SQLLayer { DbType: SQLDBType.Oracle })
		{
			visual.IsDropPossible     = true;
			e.Effects                 = DragDropEffects.Copy;
			options.DropAction        = DropAction.Move;
			visual.DropActionText     = "Přidat";
			visual.DropTargetTemplate = new();
		}
		else
		{
			visual.IsDropPossible     = false;
			e.Effects                 = DragDropEffects.None;
			visual.DropActionText     = "Zde nelze přesunout";
			visual.DropTargetTemplate = new();
		}
	}

	private void
		DropFeature
		(object sender,
		 DragEventArgs e)
	{
		TreeViewDragDropOptions options =
			DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as
				TreeViewDragDropOptions;

		if (options == null)
		{
			return;
		}

		if (options.DropAction == DropAction.None)
		{
			return;
		}

		// An empty DraggedItems, or a null first item, ends the drop with no entry added.
		if (options.DraggedItems.FirstOrDefault() is not { } item)
		{
			return;
		}

		if (options.DropAction == DropAction.Move)
		{
			// The type is checked again here, so a Move drop creates a feature only for a Feature
			// Layer. No check for an entry that already exists is made, so dropping the same layer
			// twice adds two entries.
			if (item is ArcGISServerMapServerLayer { Type: "Feature Layer" } layer)
			{
				CreateFeature(layer);
			} // Zřetel pouze na Feature vrstvu
		}
	}

	private void
		DropSql
		(object sender,
		 DragEventArgs e)
	{
		TreeViewDragDropOptions options =
			DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as
				TreeViewDragDropOptions;

		if (options == null)
		{
			return;
		}

		if (options.DropAction == DropAction.None)
		{
			return;
		}

		if (options.DraggedItems.FirstOrDefault() is not { } item)
		{
			return;
		}

		if (options.DropAction == DropAction.Move)
		{
			// As in DropFeature, the SQL type is rechecked at drop time and each accepted drop
			// appends a new SqlInfo.
			if (item is SQLLayer { DbType: SQLDBType.PostgreSQL } layer)
			{
				CreateSql(layer);
			}
			else if (item is SQLLayer { DbType: SQLDBType.Oracle } layer2)
			{
				CreateSql(layer2);
			}
		}
	}

	private void PropertiesOnPrepareForSave(object sender, EventArgs e)
	{
		// ToList builds new lists, so edits made to the model after this point reach the
		// properties only on the next save.
		_properties.Features = Model.FeatureCollection.ToList();
		_properties.Sqls     = Model.SqlCollection.ToList();
	}
}
