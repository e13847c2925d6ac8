/*
 * Drives the dialog for creating, copying, editing and testing SQL database layers, using
 * ConnectionAdministrationModel as the shared form state. The show, copy and edit methods fill the
 * model's SQL fields and open NewSQLLayerWindow modally, and AddNewSQLLayerImp later reads the
 * same fields back. SQLEditedLayer decides what a save does: null creates a new layer, while a
 * layer instance is updated in place. All collaborators come from the service provider in
 * OnImportsSatisfied, which has to run before any other method.
 */
using System;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.AdminCatalogPlugin.Windows;
using WELNEVEL.CatalogModel.Model;
using WELNEVEL.LayersManagerPlugin.DBLayers;

namespace WELNEVEL.AdminCatalogPlugin
{
    public class SqlLoader : IPartImportsSatisfiedNotification
    {
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// These four dependencies are resolved in OnImportsSatisfied, not in the constructor, and
        /// stay null until it has run; the other methods dereference them without checks.
        /// </summary>
        private AdminCatalogPlugin _adminCatalogPlugin;
        private ConnectionAdministrationModel _connectionAdministrationModel;
        private CatalogWindow _arcGisServerAdministrationWindow;
        private AdminCatalogPluginProperties _adminCatalogProperties;

        public SqlLoader(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Prepares the shared model for a brand new layer and opens the layer dialog modally; the
        /// call returns only after the dialog closes.
        /// </summary>
        internal void ShowNewSqlLayerWindowImp()
        {
            // A null SQLEditedLayer is what makes AddNewSQLLayerImp take its create branch instead
            // of overwriting a previously edited layer.
            _connectionAdministrationModel.SQLEditedLayer = null;
            _connectionAdministrationModel.SQLConnectionString = string.Empty;
            _connectionAdministrationModel.SQLLayerName = string.Empty;
            _connectionAdministrationModel.SQLTableName = string.Empty;
            _connectionAdministrationModel.SQLXCoordinate = string.Empty;
            _connectionAdministrationModel.SQLYCoordinate = string.Empty;
            // Clears the result of any earlier connection test, which TestSQLImp stores in this
            // property.
            _connectionAdministrationModel.SqlConnectionState = null;
            // New layers start with database type Unknown and the Sjtsk EPSG code until the user
            // picks others.
            _connectionAdministrationModel.SQLTypeDB = SQLDBType.Unknown;
            _connectionAdministrationModel.SQLEpsgCode = EPSGCodes.Sjtsk;
            var newSQLLayerWindow = new NewSQLLayerWindow();
            // Window.GetWindow returns the window hosting the catalog window, so the dialog is
            // owned by it and stays in front of it.
            newSQLLayerWindow.Owner = Window.GetWindow(_arcGisServerAdministrationWindow);
            // The dialog binds against the plugin, not against the model directly.
            newSQLLayerWindow.DataContext = _adminCatalogPlugin;
            newSQLLayerWindow.ShowDialog();
        }

        /// <summary>
        /// Pre-fills the dialog from an existing layer but leaves the name empty and SQLEditedLayer
        /// null, so saving creates a separate layer with the same connection, table, coordinate
        /// columns, EPSG code and database type.
        /// </summary>
        internal void CopySqlLayerImp(SQLLayer sqlLayer)
        {
            _connectionAdministrationModel.SQLEditedLayer = null;
            _connectionAdministrationModel.SQLLayerName = string.Empty;
            _connectionAdministrationModel.SQLConnectionString = sqlLayer.ConnectionString;
            _connectionAdministrationModel.SQLTableName = sqlLayer.TableName;
            _connectionAdministrationModel.SQLXCoordinate = sqlLayer.XAttribute;
            _connectionAdministrationModel.SQLYCoordinate = sqlLayer.YAttribute;
            _connectionAdministrationModel.SQLEpsgCode = sqlLayer.DbEpsgCode;
            _connectionAdministrationModel.SQLTypeDB = sqlLayer.DbType;
            var newSQLLayerWindow = new NewSQLLayerWindow();
            newSQLLayerWindow.Owner = Window.GetWindow(_arcGisServerAdministrationWindow);
            newSQLLayerWindow.DataContext = _adminCatalogPlugin;
            newSQLLayerWindow.ShowDialog();
        }

        /// <summary>
        /// Saves the dialog fields into SQLEditedLayer when one is set, otherwise into a new
        /// SQLLayer. Being async void, it returns to its caller at the first await, before the
        /// columns have been read.
        /// </summary>
        internal async void AddNewSQLLayerImp()
        {
            if (_connectionAdministrationModel.SQLEditedLayer != null)
            {
                _connectionAdministrationModel.SQLEditedLayer.Name = _connectionAdministrationModel.SQLLayerName;
                _connectionAdministrationModel.SQLEditedLayer.ConnectionString = _connectionAdministrationModel.SQLConnectionString;
                _connectionAdministrationModel.SQLEditedLayer.TableName = _connectionAdministrationModel.SQLTableName;
                _connectionAdministrationModel.SQLEditedLayer.XAttribute = _connectionAdministrationModel.SQLXCoordinate;
                _connectionAdministrationModel.SQLEditedLayer.YAttribute = _connectionAdministrationModel.SQLYCoordinate;
                _connectionAdministrationModel.SQLEditedLayer.DbType = _connectionAdministrationModel.SQLTypeDB;
                _connectionAdministrationModel.SQLEditedLayer.DbEpsgCode = _connectionAdministrationModel.SQLEpsgCode;
                // Columns are read again from the database because the connection, table or
                // database type may have changed in the dialog.
                _connectionAdministrationModel.SQLEditedLayer.Columns = await DBLayerLoader.GetColumns(_connectionAdministrationModel.SQLEditedLayer);
                // Redraws the services tree so the edited values appear.
                _arcGisServerAdministrationWindow.ServicesTreeView.Items.Refresh();
                // Reset so that the next save without a preceding edit creates a new layer.
                _connectionAdministrationModel.SQLEditedLayer = null;
            }
            else
            {
                SQLLayer sqlLayer = new SQLLayer()
                {
                    Name = _connectionAdministrationModel.SQLLayerName,
                    ConnectionString = _connectionAdministrationModel.SQLConnectionString,
                    TableName = _connectionAdministrationModel.SQLTableName,
                    XAttribute = _connectionAdministrationModel.SQLXCoordinate,
                    YAttribute = _connectionAdministrationModel.SQLYCoordinate,
                    DbType = _connectionAdministrationModel.SQLTypeDB,
                    DbEpsgCode = _connectionAdministrationModel.SQLEpsgCode
                };
                // The new layer is registered only after its columns are read, and goes into both
                // the model's collection and the plugin properties' list so the two stay in step.
                sqlLayer.Columns = await DBLayerLoader.GetColumns(sqlLayer);
                _connectionAdministrationModel.SqlLayerCollection.Add(sqlLayer);
                _adminCatalogProperties.SQLLayers.Add(sqlLayer);
            }
        }

        /// <summary>
        /// Tests the connection with a temporary layer built from the current dialog fields; name
        /// and EPSG code are not part of the test. SQLTestBusy is true for the duration of the
        /// await.
        /// </summary>
        internal async void TestSQLImp()
        {
            _connectionAdministrationModel.SQLTestBusy = true;
            _connectionAdministrationModel.SqlConnectionState = await DBLayerLoader.TestAsync(
                new SQLLayer()
                {
                    ConnectionString = _connectionAdministrationModel.SQLConnectionString,
                    TableName = _connectionAdministrationModel.SQLTableName,
                    XAttribute = _connectionAdministrationModel.SQLXCoordinate,
                    YAttribute = _connectionAdministrationModel.SQLYCoordinate,
                    DbType = _connectionAdministrationModel.SQLTypeDB
                }
                );
            _connectionAdministrationModel.SQLTestBusy = false;

        }

        /// <summary>
        /// Loads a layer into the dialog for editing; SQLEditedLayer holds that same instance, so
        /// AddNewSQLLayerImp writes the changes straight back into it.
        /// </summary>
        internal void EditSQLLayerImp(SQLLayer sqlLayer)
        {
            _connectionAdministrationModel.SQLEditedLayer = sqlLayer;
            _connectionAdministrationModel.SQLConnectionString = sqlLayer.ConnectionString;
            _connectionAdministrationModel.SQLLayerName = sqlLayer.Name;
            _connectionAdministrationModel.SQLTableName = sqlLayer.TableName;
            _connectionAdministrationModel.SQLXCoordinate = sqlLayer.XAttribute;
            _connectionAdministrationModel.SQLYCoordinate = sqlLayer.YAttribute;
            _connectionAdministrationModel.SQLEpsgCode = sqlLayer.DbEpsgCode;
            _connectionAdministrationModel.SQLTypeDB = sqlLayer.DbType;
            var newSQLLayerWindow = new NewSQLLayerWindow();
            newSQLLayerWindow.Owner = Window.GetWindow(_arcGisServerAdministrationWindow);
            newSQLLayerWindow.DataContext = _adminCatalogPlugin;
            newSQLLayerWindow.ShowDialog();
        }

        /// <summary>
        /// The service provider calls this once injection is done.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // GetService returns null for a type that is not registered.
            _adminCatalogPlugin = _serviceProvider.GetService<AdminCatalogPlugin>();
            _connectionAdministrationModel = _serviceProvider.GetService<ConnectionAdministrationModel>();
            _arcGisServerAdministrationWindow = _serviceProvider.GetService<CatalogWindow>();
            _adminCatalogProperties = _serviceProvider.GetService<AdminCatalogPluginProperties>();
        }
    }
}
