/*
 * Describes one SQL column with an optional alias and an IsUse flag, and raises change
 * notifications through the Raise extension.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.InfoLayerPlugin.Models.SqlInfos;

public class SqlInfoColumn : INotifyPropertyChanged
{
    private string _alias;
    private string _column;

    private bool _isUse;

    public string Column
    {
        get => _column;
        set
        {
            _column = value;
            PropertyChanged.Raise(() => Column);
            // DisplayName is computed from Column and Alias, so each of those setters also
            // announces DisplayName for bindings to refresh.
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public string Alias
    {
        get => _alias;
        set
        {
            _alias = value;
            PropertyChanged.Raise(() => Alias);
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public bool IsUse
    {
        get => _isUse;
        set
        {
            _isUse = value;
            PropertyChanged.Raise(() => IsUse);
        }
    }

    /// <summary>
    /// Column "CODE" with Alias "Code" gives "Code (CODE)". A null, empty or whitespace alias gives
    /// just "CODE".
    /// </summary>
    public string DisplayName
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(Alias))
            {
                return $"{Alias} ({Column})";
            }

            return Column;
        }
    }
    public SqlInfoColumn(string sqlColumn)
    {
        // Assigns through the setter, so the notification code runs even though no handler can be
        // attached yet.
        Column = sqlColumn;
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
