/*
 * Holds a backend layer's name and ID with two bindable flags, IsUsed and IsUsedRowDetail, which
 * are set independently and each raise their own change notification; Name and ID are plain
 * properties that notify nothing.
 */
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using System.ComponentModel;

namespace WELNEVEL.SpatialInfoPlugin.Models
{
    public class InfoLayer : INotifyPropertyChanged
    {
        private bool _isUsed;
        private bool _isUserRowDetail;
        /// <summary>
        /// Názvec vrstvy
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Obsazená hodnota
        /// </summary>
        public bool IsUsed
        {
            get => _isUsed;
            set
            {
                _isUsed = value;
                PropertyChanged.Raise(() => IsUsed);
            }
        }

        public bool IsUsedRowDetail
        {
            get => _isUserRowDetail;
            set
            {
                _isUserRowDetail = value;
                PropertyChanged.Raise(() => IsUsedRowDetail);
            }
        }
        /// <summary>
        /// ID vrstvy na backendu
        /// </summary>
        public string ID { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
