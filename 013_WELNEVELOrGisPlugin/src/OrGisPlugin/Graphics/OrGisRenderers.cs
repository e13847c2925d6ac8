/*
 * Builds a unique-value renderer that draws points as small yellow-green circles whose opacity
 * follows the integer in their TTL attribute. Each value from 10 down to 0 maps to a circle whose
 * fill and outline alpha are 25 times that value, so points fade out as TTL falls. Any other value
 * gets the default symbol, which is fully transparent. The property builds a new renderer on each
 * read, so each layer that takes it gets its own instance.
 */
using System.Drawing;
using Esri.ArcGISRuntime.Symbology;

namespace OrGisPlugin.Graphics;

/// <summary>
/// Holds only the static renderer factory below and keeps no instance state.
/// </summary>
public class OrGisRenderers
{
    /// <summary>
    /// A getter rather than a cached field, so two layers given this renderer never share one
    /// object, and changing one layer's symbols leaves the other unchanged.
    /// </summary>
    public static UniqueValueRenderer TracePointRenderer
    {
        get
        {
            // Each UniqueValue is (description, label, symbol, value): the strings are text only,
            // and matching compares the attribute with the last argument, an int. For example, TTL
            // 7 picks alpha 175 of 255 (about 69% opaque), TTL 1 picks alpha 25 (about 10%), and
            // TTL 0 has alpha 0, which is invisible just like the default. A TTL of 11, a negative
            // TTL or a null attribute matches no entry and is hidden too. Every marker is size 6
            // with a 1-wide black outline that fades together with its fill.
            var renderer = new UniqueValueRenderer
            {
                UniqueValues =
                {
                    new UniqueValue("10", "10",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(250, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(250, Color.Black), 1)
                        }, 10),
                    new UniqueValue("9", "9",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(225, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(225, Color.Black), 1)
                        }, 9),
                    new UniqueValue("8", "8",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(200, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(200, Color.Black), 1)
                        }, 8),
                    new UniqueValue("7", "7",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(175, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(175, Color.Black), 1)
                        }, 7),
                    new UniqueValue("6", "6",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(150, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(150, Color.Black), 1)
                        }, 6),
                    new UniqueValue("5", "5",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(125, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(125, Color.Black), 1)
                        }, 5),
                    new UniqueValue("4", "4",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(100, Color.YellowGreen),
                            6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(100, Color.Black), 1)
                        }, 4),
                    new UniqueValue("3", "3",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(75, Color.YellowGreen), 6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(75, Color.Black), 1)
                        }, 3),
                    new UniqueValue("2", "2",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(50, Color.YellowGreen), 6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(50, Color.Black), 1)
                        }, 2),
                    new UniqueValue("1", "1",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(25, Color.YellowGreen), 6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(25, Color.Black), 1)
                        }, 1),
                    new UniqueValue("0", "0",
                        new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle, Color.FromArgb(0, Color.YellowGreen), 6)
                        {
                            Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid,
                                Color.FromArgb(0, Color.Black), 1)
                        }, 0)
                },
                DefaultSymbol = new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Circle,
                    Color.FromArgb(0, Color.YellowGreen), 6)
                {
                    Outline = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.FromArgb(0, Color.Black), 1)
                },
                FieldNames = { "TTL" }
            };
            // FieldNames holds the single field TTL, so a feature's symbol depends on that one
            // attribute alone.
            return renderer;
        }
    }
}
