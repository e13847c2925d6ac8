/*
 * Keeps a back-and-forward history of map extents in two stacks, along with the scale, coordinate
 * text and predefined scales shown to bindings. Each extent change is passed to UpdateExtent,
 * which pushes the extent seen before it onto the left stack and empties the right stack. Popping
 * either stack sets a flag, so the extent change after a pop is not recorded: the caller pops,
 * then applies the returned extent, and that change in turn reaches UpdateExtent. Nothing in this
 * class pushes onto the right stack; that happens only through calls to MapExtentRightPush.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.Extensions;

namespace WELNEVEL.JalnoRio.Model
{
    public class MapModel : INotifyPropertyChanged
    {
        #region Data members

        /// <summary>
        /// Set by a pop and cleared by the next UpdateExtent, so the change that follows the pop is
        /// not written to history.
        /// </summary>
        private bool _mapExtentLeftPopped;
        private bool _mapExtentRightPopped;

        /// <summary>
        /// These numbers are only initial capacities; the stacks grow past them.
        /// </summary>
        private readonly Stack<Envelope> _mapExtentsLeftStack = new Stack<Envelope>(40);
        private readonly Stack<Envelope> _mapExtentsRightStack = new Stack<Envelope>(20);

        private int _mapScale;
        /// <summary>
        /// Holds the extent from the last UpdateExtent call and stays null until the first call, so
        /// the first extent is pushed only once a second one arrives.
        /// </summary>
        private Envelope _prevMapExtent;

        #endregion

        #region Constructors

        public MapModel()
        {
        }

        #endregion

        #region Public methods
        public void MapExtentLeftPush(Envelope env)
        {
            // Skips the push when the extent roughly equals the top, so repeated reports of the
            // same view add no duplicate history steps.
            if (IsMapExtentLeftStackEmpty || GeometryExtension.EqualsRoughly(env, _mapExtentsLeftStack.Peek()) == false)
            {
                _mapExtentsLeftStack.Push(env);
                PropertyChangedExtensions.Raise(PropertyChanged, () => IsMapExtentLeftStackEmpty);
            }
        }

        public Envelope MapExtentLeftPop()
        {
            // Throws InvalidOperationException on an empty stack, so check
            // IsMapExtentLeftStackEmpty first.
            Envelope result = _mapExtentsLeftStack.Pop();

            _mapExtentLeftPopped = true;

            PropertyChangedExtensions.Raise(PropertyChanged, () => IsMapExtentLeftStackEmpty);

            return (result);
        }

        public Envelope MapExtentLeftPeek()
        {
            // Returns null instead of throwing when the stack is empty.
            if (_mapExtentsLeftStack.Count == 0)
            {
                return (null);
            }
            else
            {
                return (_mapExtentsLeftStack.Peek());
            }
        }

        public void MapExtentRightPush(Envelope env)
        {
            if (_mapExtentsRightStack.Count == 0 || GeometryExtension.EqualsRoughly(env, _mapExtentsRightStack.Peek()) == false)
            {
                _mapExtentsRightStack.Push(env);
                PropertyChangedExtensions.Raise(PropertyChanged, () => IsMapExtentRightStackEmpty);
            }
        }

        public Envelope MapExtentRightPop()
        {
            Envelope result = _mapExtentsRightStack.Pop();

            _mapExtentRightPopped = true;

            PropertyChangedExtensions.Raise(PropertyChanged, () => IsMapExtentRightStackEmpty);

            return (result);
        }

        public Envelope MapExtentRightPeek()
        {
            if (_mapExtentsRightStack.Count == 0)
            {
                return (null);
            }
            else
            {
                return (_mapExtentsRightStack.Peek());
            }
        }

        public void MapExtentRightStackClear()
        {
            _mapExtentsRightStack.Clear();

            PropertyChangedExtensions.Raise(PropertyChanged, () => IsMapExtentRightStackEmpty);
        }

        public void UpdateExtent(Envelope extent)
        {
            // Example: UpdateExtent(A) and then UpdateExtent(B) pushes A and clears the right
            // stack. MapExtentLeftPop then returns A, and the following UpdateExtent(A) pushes
            // nothing and only resets the flags.
            if (_prevMapExtent != null && !_mapExtentLeftPopped && !_mapExtentRightPopped)
            {
                MapExtentLeftPush(_prevMapExtent);

                if (!_mapExtentRightPopped)

                {
                    MapExtentRightStackClear();
                }
            }

            _prevMapExtent = extent;

            // Both flags are reset on every call, so a pop suppresses recording of just the one
            // change that follows it.
            _mapExtentLeftPopped = false;
            _mapExtentRightPopped = false;
        }

        #endregion

        #region Public properties
        public int MapScale
        {
            get
            {
                return (_mapScale);
            }
            set
            {
                _mapScale = value;

                // The notification is raised on every set, even when the value is unchanged.
                PropertyChangedExtensions.Raise(PropertyChanged, () => MapScale);
            }
        }
        
        private string _xCoord;

        public string XCoord
        {
            get { return _xCoord; }
            set
            {
                _xCoord = value; 
                PropertyChangedExtensions.Raise(PropertyChanged, () => XCoord);
            }
        }

        private string _yCoord;

        public string YCoord
        {
            get { return _yCoord; }
            set
            {
                _yCoord = value; 
                PropertyChangedExtensions.Raise(PropertyChanged, () => YCoord);
            }
        }

        private List<int> _predefMapScales;

        public List<int> PredefMapScales
        {
            get { return _predefMapScales; }
            set
            {
                _predefMapScales = value;
                PropertyChangedExtensions.Raise(PropertyChanged, () => PredefMapScales);
            }
        }

        public bool IsMapExtentLeftStackEmpty
        {
            get
            {
                // This property has no setter; push, pop and clear raise its change notification,
                // even when emptiness stays the same.
                return (_mapExtentsLeftStack.Count <= 0);
            }
        }

        public bool IsMapExtentRightStackEmpty
        {
            get
            {
                return  (_mapExtentsRightStack.Count <= 0);
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
