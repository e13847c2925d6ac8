/*
 * Holds glyph codes as hex character references, which GlyphUtils.GetGlyphImageSource renders by
 * parsing the four hex digits after "&#x" into one character.
 */
namespace TelerikUtils.Glyphs
{

    public class GlyphCodes
    {       
        /// <summary>
        /// A new constant must keep the "&amp;#x" prefix and exactly four hex digits, since only
        /// those are parsed.
        /// </summary>
        public const string GlyphMarkerPinTarget = "&#xe703;";
        public const string GlyphMarkerPin = "&#xe702;";
        public const string GlyphGlobeOutline = "&#xe700;";
        public const string GlyphGlobe = "&#xe701;";

        public const string GlyphDataJson = "&#xe930;";

        public const string GlyphPlay = "&#xe200;";

        public const string GlyphLogin = "&#xe130;";
        public const string GlyphLogout = "&#xe131;";

        public const string GlyphLayout2By2 = "&#xe02a";
        public const string GlyphLayoutSideBySide = "&#xe02b;";

        /// <summary>
        /// Both arrow groups run clockwise with codes rising by one, from up-right and from up
        /// respectively.
        /// </summary>
        public const string GlyphArrow45UpRight = "&#xe000;";
        public const string GlyphArrow45DownRight = "&#xe001;";
        public const string GlyphArrow45DownLeft = "&#xe002;";
        public const string GlyphArrow45UpLeft = "&#xe003;";

        public const string GlyphArrow60Up = "&#xe004;";
        public const string GlyphArrow60Right = "&#xe005;";
        public const string GlyphArrow60Down = "&#xe006;";
        public const string GlyphArrow60Left = "&#xe007;";   
    }
}
