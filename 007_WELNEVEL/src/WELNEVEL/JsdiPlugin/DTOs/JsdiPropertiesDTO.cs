using System;
using WELNEVEL.JsdiPlugin.Model;

namespace WELNEVEL.JsdiPlugin.DTOs;

// {
//     "type": "Feature",
//   "id": "62122d55-de96-4b0d-bb35-f2be9b25d477.14",
//   "bbox": [15.021337270736694, 50.401615397741555, 15.034768281780793, 50.42274245735044],

//   "properties": {
//             "msg_type" :"UZR",
//             "msg_mtime_tsta" :"06.07.2022 13:27:11",
//             "msg_mtime_tsto" :"06.07.2022 13:27:52",
//             "msg_mtxt" :"Na silnici II/283 u obce Dolní Bousov mezi křižovatkou s III/28322 a křižovatkou s III/28321 od 07.07.2022 mezi 7:00 do 13:00 bude z důvodu provádění moštárových prací objížďka uzavřena. Objížďka vede od zmíněné křižovatky silnic po silnici III/28322, silnicí I/16, po které je zřízena dočasná DZ do křižovatky silnic II/281 a II/283 v Dolním Bousově. Silnice II/281 je dočasnou DZ uzavřena na dobu objížďky.",
//             "upid" :"3807657",
//             "fcode_id" :"1232",
//             "fcode" :"44/Ud2a(2)/1232"
//           }
// },

public class JsdiPropertiesDTO
{
    /// <summary>
    /// Typ zprávy
    /// </summary>
    public string msg_type { get; set; }
    
    private DateTime _msg_mtime_tsta;
    /// <summary>
    /// Začátek účinnosti zprávy.
    /// </summary>
    public DateTime msg_mtime_tsta 
    { 
        get => _msg_mtime_tsta;
        // Only Utc values are converted; Local and Unspecified values are stored unchanged, so a
        // feed time without an offset is assumed to be local already.
        set => _msg_mtime_tsta = value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
    }
    
    private DateTime _msg_mtime_tsto;
    /// <summary>
    /// Konec účinnosti zprávy.
    /// </summary>
    public DateTime msg_mtime_tsto
    {
        get => _msg_mtime_tsto;
        // Converted like the start time, so both ends of the validity window are held in the same
        // local time and can be compared directly.
        set => _msg_mtime_tsto = value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
    }
    
    /// <summary>
    /// Text - hlavní obsah zprávy
    /// </summary>
    public string msg_mtxt { get; set; }
    
    /// <summary>
    /// UPID objektu
    /// </summary>
    public int? upid { get; set; }
    
    /// <summary>
    /// loc_feat.fcode_id
    /// </summary>
    public int? fcode_id { get; set; }
    
    /// <summary>
    /// Technický FCODE "44/Ud2a(2)/1232"
    /// </summary>
    public string fcode { get; set; }
    
    /// <summary>
    /// Filled from the feature's bbox array, which the sample above shows as west, south, east,
    /// north in degrees.
    /// </summary>
    public double[] bbox { get; set; }
    
    /// <summary>
    /// A missing fcode_id yields the fixed label "Neznámá" instead of a lookup; known codes go to
    /// FcodeCategories.GetCategoryByCode.
    /// </summary>
    public string Type => fcode_id is null ? "Neznámá" : FcodeCategories.GetCategoryByCode(fcode_id.Value);
}
