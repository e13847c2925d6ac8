/*
 * Maps a 1-based category code to a display name from a 30-entry table. For example, 4 gives
 * "Nehody". Zero, negative codes and anything above 30 give "Neznámá".
 */
namespace WELNEVEL.JsdiPlugin.Model;

public class FcodeCategories
{
    private static readonly string [] Categories = {"Úroveň služeb", "Očekávaná úroveň služeb", "Události", "Nehody", "Uzávěry a omezení jízdních pruhů",
        "Omezení dvouproudové", "Omezení výjezdu", "Omezení vjezdu", "Dopravní omezení", "carpool information", "Práce na silnici", "obstruction hazards", "Nebezpečné situace",
        "Stav vozovky", "emperatures", "Srážky a viditelnost", "Vítr a kvalita ovzduší", "Činosti", "Bezpečnostní upozornění", "Zpoždění",
        "cancellations", "travel time information", "Nebezpečná vozidla", "Nadměrný náklad / vozidla", "Stav dopravního zařízení", "Omezení rozměrů a hmotností",
        "Omezení parkování", "Parkování", "Odkaz na audio vysílání", "Servisní hlášení" };

    public static string GetCategoryByCode(int value)
    {
        if (value > 0 && value <= Categories.Length)
        {
            // Subtracting 1 turns the 1-based code into an array index, so code 1 reads element 0.
            return Categories[value-1];
        }

        return "Neznámá";
    }
 }
