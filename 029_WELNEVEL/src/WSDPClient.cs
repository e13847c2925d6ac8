#pragma warning disable CS1591
#pragma warning disable CA2252
#pragma warning disable CA1062

using System;
namespace WELNEVEL.WSDPPlugin;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
[System.SerializableAttribute()]
public enum AnoNeType {
    
    /// <remarks/>
    a,
    
    /// <remarks/>
    n,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
[System.SerializableAttribute()]
public enum FormatSestavyType {
    
    /// <remarks/>
    pdf,
    
    /// <remarks/>
    xml,
    
    /// <remarks/>
    html,
    
    /// <remarks/>
    zip,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemChoiceType {
    
    /// <remarks/>
    rizeniCislo,
    
    /// <remarks/>
    rizeniId,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemChoiceType1 {
    
    /// <remarks/>
    rizeniCislo,
    
    /// <remarks/>
    rizeniId,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemChoiceType2 {
    
    /// <remarks/>
    krajKod,
    
    /// <remarks/>
    obecKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum Items1ChoiceType {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum Items1ChoiceType1 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum Items1ChoiceType2 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum Items1ChoiceType3 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum Items1ChoiceType4 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType1 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType10 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType11 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType12 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType13 {
    
    /// <remarks/>
    parcelaId,
    
    /// <remarks/>
    souradniceX,
    
    /// <remarks/>
    souradniceY,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType14 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType15 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType16 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
[System.SerializableAttribute()]
public enum ItemsChoiceType2 {
    
    /// <remarks/>
    cisloJednaci,
    
    /// <remarks/>
    overovaciDolozka,
    
    /// <remarks/>
    poradoveCislo,
    
    /// <remarks/>
    ucelKod,
}
#pragma warning restore CA1062
#pragma warning restore CA2252
#pragma warning restore CS1591
