/*
 * Wraps a database column name with an optional alias and a use flag. Each setter raises change
 * events, so bound views refresh, including the derived DisplayName.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
// ReSharper disable ExplicitCallerInfoArgument

namespace WELNEVEL.GisCore.InfoSqlUtils.Model;

public class SqlInfoColumn : INotifyPropertyChanged
{
    private string _alias;
    private string _column;
    private bool _isUse;

    /// <summary>
    /// The constructor goes through the Column setter, but no handler can be attached yet at that
    /// point.
    /// </summary>
    public SqlInfoColumn(string sqlColumn)
    {
        Column = sqlColumn;
    }

    public string Column
    {
        // BUGFix2 Änderung in der Tabelle muss auch ausgelöst werden
        get { return _column; }
        set
        {
            _column = value;
            PropertyChanged.Raise(() => Column);
            // DisplayName is computed from Column, so it is also raised here to keep bindings to
            // it current.
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public string Alias
    {
        get { return _alias; }
        set
        {
            _alias = value;
            // BUGFix2 Änderung in der Tabelle muss auch ausgelöst werden
            PropertyChanged.Raise(() => Alias);
            PropertyChanged.Raise(() => DisplayName);
        }
    }

    public bool IsUse
    {
        get { return _isUse; }
        set
        {
            _isUse = value;
            PropertyChanged.Raise(() => IsUse);
        }
    }

    public string DisplayName
    {
        get
        {
            // Example: alias "Street" with column "STR_NAME" gives "Street (STR_NAME)". A null,
            // empty or whitespace alias gives just the column.
            if (!string.IsNullOrWhiteSpace(Alias))
            {
                return Alias + " (" + Column + ")";
            }

            return Column;
        }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
}
