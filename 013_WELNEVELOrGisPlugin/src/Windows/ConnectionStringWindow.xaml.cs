/*
 * Dialog that edits the database connection string for OrGISPluginProperties. Test re-initializes
 * the shared DaoHelper singleton with the edited string, shows connected or not-connected
 * indicators, and runs a test select on each listed table. The result grid is bound to
 * TablesOkDictionary. OK stores the string and re-initializes the database with it. Cancel
 * re-initializes with the stored string instead.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;
using TelerikUtils.PredefinedDialogs;

namespace WELNEVEL.OrGISPlugin.Windows
{
    public partial class ConnectionStringWindow : INotifyPropertyChanged
    {
        private readonly OrGISPluginProperties _properties;
        private Visibility _okVisible;
        private bool _testing;
        private Visibility _notOkVisible;

        public string ConnectionString { get; set; }

        public Visibility OkVisible
        {
            get => _okVisible; set
            {
                _okVisible = value;
                PropertyChanged.Raise(() => OkVisible);
            }
        }

        public Visibility NotOkVisible
        {
            get => _notOkVisible; set
            {
                _notOkVisible = value;
                PropertyChanged.Raise(() => NotOkVisible);
            }
        }
        public Dictionary<string, string> TableNamesDictionary { get; private set; }
        /// <summary>
        /// Uses the same keys as TableNamesDictionary; null means the table has not been tested
        /// yet.
        /// </summary>
        public Dictionary<string, bool?> TablesOkDictionary { get; private set; }

        public bool Testing
        {
            get => _testing;
            set
            {
                _testing = value;
                PropertyChanged.Raise(() => Testing);
            }
        }

        public ConnectionStringWindow(OrGISPluginProperties properties)
        {
            _properties = properties;
            ConnectionString = properties.ConnectionString;
            // ConnectionString is copied before InitializeComponent and DataContext is set
            // afterwards, so bindings read the stored value once the window binds to itself.
            InitializeComponent();
            DataContext = this;
            OkVisible = Visibility.Hidden;
            NotOkVisible = Visibility.Hidden;
            TableNamesDictionary = new Dictionary<string, string>();
            TablesOkDictionary = new Dictionary<string, bool?>();
            // Fills both dictionaries once; calling it again would throw, because Dictionary.Add
            // rejects keys that already exist.
            SettableNames();

        }

        /// <summary>
        /// Each display label maps to a schema-qualified table name that is handed to
        /// TestSelectTablesAsync. Results come back under the same label, so the grid shows the
        /// label next to its result.
        /// </summary>
        private void SettableNames()
        {
            TableNamesDictionary.Add("Objekty - ISV_MAIN.TMAP_O_PTS", "ISV_MAIN.TMAP_O_PTS");
            TablesOkDictionary.Add("Objekty - ISV_MAIN.TMAP_O_PTS", null);
            TableNamesDictionary.Add("JPO - ISV_MAIN.TMAP_JPO", "ISV_MAIN.TMAP_JPO");
            TablesOkDictionary.Add("JPO - ISV_MAIN.TMAP_JPO", null);
            TableNamesDictionary.Add("TMI - ISV_MAIN.TMAP_TMI", "ISV_MAIN.TMAP_TMI");
            TablesOkDictionary.Add("TMI - ISV_MAIN.TMAP_TMI", null);
            TableNamesDictionary.Add("Dojezdy - ISV_MAIN.TMAP_DOJEZD", "ISV_MAIN.TMAP_DOJEZD");
            TablesOkDictionary.Add("Dojezdy - ISV_MAIN.TMAP_DOJEZD", null);
            TableNamesDictionary.Add("Udalosti - ISV_MAIN.TMAP_U", "ISV_MAIN.TMAP_U");
            TablesOkDictionary.Add("Udalosti - ISV_MAIN.TMAP_U", null);
            TableNamesDictionary.Add("Zdroje pitné vody - ISV_MAIN.TMAP_ZDROJ_PV", "ISV_MAIN.TMAP_ZDROJ_PV");
            TablesOkDictionary.Add("Zdroje pitné vody - ISV_MAIN.TMAP_ZDROJ_PV", null);
            TableNamesDictionary.Add("Meteo Výstrahy - ISV_MAIN.TMAP_VYSTRAHA_ORP", "ISV_MAIN.TMAP_VYSTRAHA_ORP");
            TablesOkDictionary.Add("Meteo Výstrahy - ISV_MAIN.TMAP_VYSTRAHA_ORP", null);
            TableNamesDictionary.Add("Sirény VOX - ISV_MAIN.TMAP_VOX", "ISV_MAIN.TMAP_VOX");
            TablesOkDictionary.Add("Sirény VOX - ISV_MAIN.TMAP_VOX", null);
        }


        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // NotOkVisible is Visible only after a test that failed to connect. In that case the
            // user must confirm before an unusable string is saved.
            if (NotOkVisible == Visibility.Visible)
            {
                if (!RadWindowHelper.ShowQuestionMB("Opravdu chcete uložit připojovací řetězec, kterým se nelze připojit?", "Připojovací řetězec"))
                {
                    return;
                }
            }

            _properties.ConnectionString = ConnectionString;

            DaoHelper.Instance.InitDb(_properties.ConnectionString, _properties.LogLevel >= 3);
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Test may have left the singleton connected with an unsaved string, so Cancel
            // reconnects with the stored one.
            DaoHelper.Instance.InitDb(_properties.ConnectionString, _properties.LogLevel >= 3);
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private async void TestButton_OnClick(object sender, RoutedEventArgs e)
        {
            Testing = true;

            // The connection must be initialized before IsDbConnected is read and before the
            // tables are queried.
            await DaoHelper.Instance.InitDb(ConnectionString, _properties.LogLevel >= 3);
            OkVisible = DaoHelper.Instance.IsDbConnected ? Visibility.Visible : Visibility.Hidden;
            NotOkVisible = DaoHelper.Instance.IsDbConnected ? Visibility.Hidden : Visibility.Visible;
            (await DaoHelper.Instance.TestSelectTablesAsync(TableNamesDictionary)).ForEach(res =>
            {
                TablesOkDictionary[res.Key] = res.Value;
            });
            // A Dictionary sends no change notifications, so the source is cleared and set again
            // to make the grid show the new values.
            TablesResultGridView.ItemsSource = null;
            TablesResultGridView.ItemsSource = TablesOkDictionary;
            Testing = false;
        }
    }
}
