/*
 * Three attributes that look up their category, description or display-name text in compiled
 * resources each time it is read, instead of holding a fixed string. Each constructor builds a
 * ResourceManager from the given resource type and keeps the key. A null, empty or whitespace
 * result is replaced by the key in double brackets.
 */
using System.ComponentModel;
using System.Resources;

namespace WELNEVEL.Commons.Extensions.LocalizedAttributes
{
   public class LocalizedCategoryAttribute : CategoryAttribute
   {
      private readonly ResourceManager _resourceManager;
      private readonly string _resourceKey;

      public LocalizedCategoryAttribute(string resourceKey, System.Type resourceType)
      {
         _resourceManager = new ResourceManager(resourceType);
         _resourceKey = resourceKey;
      }

      /// <summary>
      /// Ignores the value the base class passes in and returns the resource lookup, so the base
      /// Category getter also shows the localized text.
      /// </summary>
      protected override string GetLocalizedString(string value)
      {
         return Category;
      }

      public string Category
      {
         get
         {
            // GetString uses the current UI culture, so the text follows culture changes between
            // reads.
            string str = _resourceManager.GetString(_resourceKey);
            // For a missing key "Title" this returns "[[Title]]", which makes the gap visible in
            // the UI.
            return string.IsNullOrWhiteSpace(str) ? "[[" + _resourceKey + "]]" : str;
         }
      }
   }

   public class LocalizedDescriptionAttribute : DescriptionAttribute
   {
      private readonly ResourceManager _resourceManager;
      private readonly string _resourceKey;

      public LocalizedDescriptionAttribute(string resourceKey, System.Type resourceType)
      {
         _resourceManager = new ResourceManager(resourceType);
         _resourceKey = resourceKey;
      }

      public override string Description
      {
         get
         {
            var str = _resourceManager.GetString(_resourceKey);
            return string.IsNullOrWhiteSpace(str) ? "[[" + _resourceKey + "]]" : str;
         }
      }

   }

   public class LocalizedDisplayNameAttribute : DisplayNameAttribute
   {
      private readonly ResourceManager _resourceManager;
      private readonly string _resourceKey;

      public LocalizedDisplayNameAttribute(string resourceKey, System.Type resourceType)
      {
         _resourceManager = new ResourceManager(resourceType);
         _resourceKey = resourceKey;
      }

      public override string DisplayName
      {
         get
         {
            var str = _resourceManager.GetString(_resourceKey);
            return string.IsNullOrWhiteSpace(str) ? "[[" + _resourceKey + "]]" : str;
         }
      }
   }
}
