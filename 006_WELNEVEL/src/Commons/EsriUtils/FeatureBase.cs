/*
 * Base model for a feature with an Id and X/Y coordinates that raises PropertyChanged for either
 * coordinate, so bindings follow position changes; setting Id raises nothing.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.Commons.EsriUtils
{
    
    public class FeatureBase:INotifyPropertyChanged
    {
        private double _x;

        private double _y;
        
        public long Id { get; set; }

        public double X
        {
            get { return _x; }
            set
            {
                // The field is stored before Raise is called so handlers read the new value; Raise
                // is called on every set, including one that repeats the current value.
                _x = value;
                // ReSharper disable once ExplicitCallerInfoArgument
                PropertyChanged.Raise(() => X);
            }
        }

        public double Y
        {
            get { return _y; }
            set
            {
                _y = value;
                // ReSharper disable once ExplicitCallerInfoArgument
                PropertyChanged.Raise(() => Y);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}
