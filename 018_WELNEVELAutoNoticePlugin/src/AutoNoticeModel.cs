/*
 * Holds the selected feature and SQL configuration and two observable lists of feature-layer and
 * SQL query configurations, which the view model refills from the plugin properties. Both
 * selection setters raise PropertyChanged on every assignment, even when the value has not
 * changed. The two collections are plain auto-properties, so replacing a whole collection raises
 * no notification.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using WELNEVEL.AutoNoticePlugin.Model;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.AutoNoticePlugin
{
    public class AutoNoticeModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        private FeatureInfo _selectedFeature;
        private SqlInfo _selectedSql;

        public FeatureInfo SelectedFeature
        {
            get => _selectedFeature;
            set
            {
                _selectedFeature = value;
                PropertyChanged?.Raise(() => SelectedFeature);
            }
        }

        public SqlInfo SelectedSql
        {
            get => _selectedSql;
            set
            {
                _selectedSql = value;
                PropertyChanged?.Raise(() => SelectedSql);
            }
        }
        public event PropertyChangedEventHandler? PropertyChanged;

        public void OnImportsSatisfied()
        {
        }

        public ObservableCollection<FeatureInfo> FeatureCollection { get; set; } = new ObservableCollection<FeatureInfo>();
        public ObservableCollection<SqlInfo> SqlCollection { get; set; } = new ObservableCollection<SqlInfo>();
    }
}
