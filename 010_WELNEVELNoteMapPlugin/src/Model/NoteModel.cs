using Esri.ArcGISRuntime.Geometry;
using System;

namespace WELNEVEL.NoteMapPlugin.Model
{
    /// <summary>
    /// Model grafického prvku a jeho geojson
    /// </summary>
    public class NoteModel
    {
        /// <summary>
        /// Popis prvku
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Typ geometrie
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Geometrie jako json
        /// </summary>
        public string Geometry { get; set; }

        /// <summary>
        /// styl jako json
        /// </summary>
        public string Symbol { get; set; }
    }
}
