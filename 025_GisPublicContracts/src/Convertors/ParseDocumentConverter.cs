/*
 * Parses a comma-separated string of TYPE-ID entries into an observable collection of Document
 * objects for one-way WPF bindings; null or blank input gives an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace GisPublicContracts.Convertors;

public class ParseDocumentConverter : IValueConverter
{
    /// <summary>
    /// One parsed entry: the text before the first hyphen and the number after it.
    /// </summary>
    public class Document
    {
        public long Id { get; set; }
        public string Type { get; set; }
    }
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        ObservableCollection<Document> docs = new ObservableCollection<Document>();
        string source = value as string;
        if (source != null && !string.IsNullOrWhiteSpace(source))
        {
            // Trim drops leading and trailing commas, so "PDF-12,DOC-7," gives two documents; an
            // empty entry between two commas has no hyphen, and reading id_type[1] then throws.
            foreach (var doc in source.Trim(',').Split(','))
            {
                var id_type = doc.Split('-');
                Document document = new Document();
                document.Type = id_type[0];
                // Only the first two hyphen parts are used, and a non-numeric id makes ToInt64
                // throw.
                document.Id = System.Convert.ToInt64(id_type[1]);
                docs.Add(document);
            }
        }

        return docs;

    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
