using System.Collections.Generic;

namespace GisPublicContracts.Graphic.FireUnit
{
    public class FireUnitRenderer
    {
        /// <summary>
        /// Returns a new renderer on each call, so callers can change it without affecting other
        /// layers. The match values are strings, so a TypeId of "1" matches but only if the field's
        /// value compares equal to that string.
        /// </summary>
        public static Esri.ArcGISRuntime.Symbology.Renderer GetFireUnitsRenderer()
        {
            // A single match field is used. The default symbol and label apply to every TypeId
            // that has no unique value below.
            Esri.ArcGISRuntime.Symbology.UniqueValueRenderer renderer = new Esri.ArcGISRuntime.Symbology.UniqueValueRenderer
            {
                FieldNames = {"DynamicFeature.TypeId" },
                DefaultSymbol = new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                            {
                                new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                                {
                                    // Default layers are an outer circle of 17, an inner circle of
                                    // 16 and 10-point "?" text, the same sizes as VI.
                                    Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                                    Color = System.Drawing.Color.Black,
                                    Size = 17
                                },
                                new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                                {
                                    Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                                    Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                                    Size = 16
                                },
                                new Esri.ArcGISRuntime.Symbology.TextSymbol
                                {
                                    Color = System.Drawing.Color.Black,
                                    Size = 10,
                                    Text = "?",
                                    HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                                    VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                                }
                            }),
                DefaultLabel = "?"
            };

            // Numeral I, used for TypeId "1". Text and label are both "I".
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("I", "I",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // The largest marker. The outer circle is 27, the grey circle 26, leaving
                        // a one-point rim, and the text is 20, which is the outer size minus 7,
                        // the same rule used for every numeral.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 27
                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 26
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 20,
                        Text = "I",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "1"));

            // Numeral II for TypeId "2". Each step down in rank makes the outer circle 2 points
            // smaller.
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("II", "II",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Sizes are 25, 24 and 18, matching outer = 29 − 2 × rank for rank 2.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 25

                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 24
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 18,
                        Text = "II",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "2"));

            // A second II entry for TypeId "16". It builds its own symbol objects with the same
            // sizes instead of sharing those of "2".
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("II", "II",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Same 25, 24 and 18 sizes as the "2" entry.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 25

                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 24
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 18,
                        Text = "II",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "16"));

            // Numeral III for TypeId "3".
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("III", "III",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Sizes are 23, 22 and 16: for rank 3, 29 − 6 = 23 and 23 − 7 = 16.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 23

                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 22
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 16,
                        Text = "III",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "3"));

            // A second III entry for TypeId "17", drawn the same as "3".
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("III", "III",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Same 23, 22 and 16 sizes as the "3" entry.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 23

                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 22
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 16,
                        Text = "III",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "17"));

            // Numeral IV. Only TypeId "4" maps to it.
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("IV", "IV",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Sizes are 21, 20 and 14.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 21
                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 20
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 14,
                        Text = "IV",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "4"));

            // Numeral V for TypeId "5".
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("V", "V",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Sizes are 19, 18 and 12.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 19
                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 18
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 12,
                        Text = "V",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "5"));

            // A second V entry for TypeId "15", drawn the same as "5".
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("V", "V",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Same 19, 18 and 12 sizes as the "5" entry.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 19

                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 18
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 12,
                        Text = "V",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "15"));

            // Numeral VI for TypeId "6", the smallest marker. It is the same size as the "?"
            // default, so the two differ only in their text.
            renderer.UniqueValues.Add(new Esri.ArcGISRuntime.Symbology.UniqueValue("VI", "VI",
                symbol: new Esri.ArcGISRuntime.Symbology.CompositeSymbol(new List<Esri.ArcGISRuntime.Symbology.Symbol>
                {
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        // Sizes are 17, 16 and 10, for rank 6: 29 − 12 = 17.
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.Black,
                        Size = 17
                    },
                    new Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbol
                    {
                        Style = Esri.ArcGISRuntime.Symbology.SimpleMarkerSymbolStyle.Circle,
                        Color = System.Drawing.Color.FromArgb(255, 203, 203, 203),
                        Size = 16
                    },
                    new Esri.ArcGISRuntime.Symbology.TextSymbol
                    {
                        Color = System.Drawing.Color.Black,
                        Size = 10,
                        Text = "VI",
                        HorizontalAlignment=Esri.ArcGISRuntime.Symbology.HorizontalAlignment.Left,
                        VerticalAlignment=Esri.ArcGISRuntime.Symbology.VerticalAlignment.Middle
                    }
                }),
                value: "6"));

            // The renderer now holds nine unique values plus the default symbol.
            return renderer;
        }
    }
}
