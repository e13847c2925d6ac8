/*
 * Holds the state of the current measurement: the active mode, the ordered points clicked so far,
 * and a total distance stored as a whole number of metres. Changing to a different mode empties
 * the points and zeroes the distance before raising PropertyChanged, so each new mode starts from
 * nothing. MapPointsToDraw is an ObservableCollection, so adding and clearing points raise
 * collection-change notifications for listeners.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Esri.ArcGISRuntime.Geometry;
using System.Collections.ObjectModel;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;


namespace WELNEVEL.MeasureToolsPlugin.Model
{
    public class MeasureModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        private MeasurementMode _measurementMode;
        private ObservableCollection<MapPoint> _mapPointsToDraw;
        private int _completeDistanceInMeters;

        public MeasurementMode MeasurementMode
        {
            get
            {
                return _measurementMode;
            }
            set
            {
                // Assigning the current value again does nothing: no clearing and no notification.
                if (value != _measurementMode)
                {
                    MapPointsToDraw.Clear();
                    CompleteDistanceInMeters = 0;
                    _measurementMode = value;
                    PropertyChanged.Raise(() => MeasurementMode);
                }
            }
        }

        public ObservableCollection<MapPoint> MapPointsToDraw
        {
            get
            {
                return _mapPointsToDraw;
            }
            // Replacing the collection notifies only through PropertyChanged; listeners that
            // subscribed to the old collection's CollectionChanged do not see changes to the new
            // one.
            set
            {
                _mapPointsToDraw = value;
                PropertyChanged.Raise(() => MapPointsToDraw);
            }
        }

        public int CompleteDistanceInMeters
        {
            get
            {
                return _completeDistanceInMeters;
            }
            set
            {
                _completeDistanceInMeters = value;
                PropertyChanged.Raise(() => CompleteDistanceInMeters);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public MeasureModel()
        {
            _mapPointsToDraw = new ObservableCollection<MapPoint>();
            _measurementMode = MeasurementMode.None;
            _completeDistanceInMeters = 0;
        }

        public void OnImportsSatisfied()
        {
        }

        /// <summary>
        /// The mode setter clears only when the mode actually changes, so the explicit Clear and
        /// zeroing still reset the points and distance when the mode was already None.
        /// </summary>
        public void ClearModel()
        {
            MeasurementMode = MeasurementMode.None;
            MapPointsToDraw.Clear();
            CompleteDistanceInMeters = 0;
        }
    }
}
