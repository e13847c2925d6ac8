using System.Xml.Serialization;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;

namespace GisPublicContracts.IntegrationDTOs.FireUnitDTO;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-center.example/XSD/Gis/FireUnitDTO.xsd", TypeName="FireUnitFeature")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-center.example/XSD/Gis/FireUnitDTO.xsd", IsNullable=true, ElementName="FireUnitFeature")]
public partial class FireUnitFeature : DynamicFeature
{

    private string nameField;

    private string addressField;

    private long parentIdField;

    private bool parentIdFieldSpecified;

    private string parentNameField;

    private long typeIdField;

    private string typeNameField;

    private long stateField;

    private bool stateFieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Name")]
    public string Name
    {
        get
        {
            return this.nameField;
        }
        set
        {
            this.nameField = value;
            this.RaisePropertyChanged("Name");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Address")]
    public string Address
    {
        get
        {
            return this.addressField;
        }
        set
        {
            this.addressField = value;
            this.RaisePropertyChanged("Address");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ParentId")]
    public long ParentId
    {
        get
        {
            return this.parentIdField;
        }
        set
        {
            this.parentIdField = value;
            this.RaisePropertyChanged("ParentId");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ParentIdSpecified
    {
        get
        {
            return this.parentIdFieldSpecified;
        }
        set
        {
            this.parentIdFieldSpecified = value;
            this.RaisePropertyChanged("ParentIdSpecified");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ParentName")]
    public string ParentName
    {
        get
        {
            return this.parentNameField;
        }
        set
        {
            this.parentNameField = value;
            this.RaisePropertyChanged("ParentName");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="TypeId")]
    public long TypeId
    {
        get
        {
            return this.typeIdField;
        }
        set
        {
            this.typeIdField = value;
            this.RaisePropertyChanged("TypeId");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="TypeName")]
    public string TypeName
    {
        get
        {
            return this.typeNameField;
        }
        set
        {
            this.typeNameField = value;
            this.RaisePropertyChanged("TypeName");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="State")]
    public long State
    {
        get
        {
            return this.stateField;
        }
        set
        {
            this.stateField = value;
            this.RaisePropertyChanged("State");
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StateSpecified
    {
        get
        {
            return this.stateFieldSpecified;
        }
        set
        {
            this.stateFieldSpecified = value;
            this.RaisePropertyChanged("StateSpecified");
        }
    }
}
