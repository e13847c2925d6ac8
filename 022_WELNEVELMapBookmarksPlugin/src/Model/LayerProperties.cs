/*
 * Stored state of one map layer inside a Context: its Id, opacity, visibility, a Where string and
 * lists of sublayer entries and sublayer ids. Id, Opacity and Visibility raise PropertyChanged on
 * every set; SubLayerList, SublayerIds and Where are plain properties that notify nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.MapBookmarksPlugin.Model
{
    public class LayerProperties : INotifyPropertyChanged
    {
        private string _id;
        private double _opacity;
        private bool _visibility;

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                PropertyChanged.Raise(() => Id);
            }
        }

        /// <summary>
        /// There is no range check: any double, including values outside 0 to 1, is stored as
        /// given.
        /// </summary>
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
                PropertyChanged.Raise(() => Opacity);
            }
        }

        public bool Visibility
        {
            get { return _visibility; }
            set { _visibility = value; PropertyChanged.Raise(() => Visibility); }
        }

        public List<SubLayerProperties> SubLayerList { get; set; }
        public List<long> SublayerIds { get; set; }

        public string Where { get; set; }
        



        public event PropertyChangedEventHandler PropertyChanged;
    }
}
