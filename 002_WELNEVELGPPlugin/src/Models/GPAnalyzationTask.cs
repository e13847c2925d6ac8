/*
 * Base class for geoprocessing analyses. It holds the view model; the task, job and input table
 * that subclasses fill; and the IsBusy, IsCompleted and IsRefreshable flags that views read.
 * Start, Stop and Clear reset these flags and can be extended by subclasses, and Stop also cancels
 * a running job.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geoprocessing;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GPPlugin.Models
{
    public class GPAnalyzationTask : INotifyPropertyChanged
    {
        protected string _displayName;
        public string DisplayName { get { return _displayName; } }
        protected GPPluginViewModel _viewModel;
        protected bool _isBusy;
        protected bool _isCompleted;
        protected bool _isRefreshable;

        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
            set
            {
                _isCompleted = value;
                PropertyChanged.Raise(() => IsCompleted);
            }
        }

        public virtual bool IsRefreshable
        {
            get { return _isRefreshable; }
            set
            {
                _isRefreshable = value;
                PropertyChanged.Raise(() => IsRefreshable);
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                // Every change is mirrored to the view model, so _viewModel must be set before
                // IsBusy is assigned; this is why the constructor stores it first.
                _viewModel.IsBusy = value;
                PropertyChanged.Raise(() => IsBusy);
            }
        }

        public GPAnalyzationTask(GPPluginViewModel viewModel)
        {
            this._viewModel = viewModel;
            IsRefreshable = false;
            IsCompleted = false;
            IsBusy = false;
        }

        protected GeoprocessingTask _gpTask;
        protected GeoprocessingJob _gpJob;

        protected FeatureCollectionTable _myInputFeatures;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual async void Start(Geometry input)
        {
            IsRefreshable = false;
        }

        public virtual void Stop()
        {
            // Null until a subclass has created a job; cancellation is requested without waiting
            // for it.
            _gpJob?.CancelAsync();
            IsRefreshable = false;
            IsCompleted = false;
            IsBusy = false;
        }

        /// <summary>
        /// Resets the same flags as Stop without cancelling the job.
        /// </summary>
        public virtual void Clear()
        {
            IsRefreshable = false;
            IsBusy = false;
            IsCompleted = false;
        }
    }
}
