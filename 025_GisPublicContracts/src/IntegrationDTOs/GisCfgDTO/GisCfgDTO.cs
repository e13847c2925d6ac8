using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.GisCfgDTO
{
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GisCfgDTO.xsd", TypeName = "GisCfg")]
    [XmlRoot("GisCfg", Namespace = "http://www.gisdispatch.example/XSD/Gis/GisCfgDTO.xsd", IsNullable = true)]
    public partial class GisCfg : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private long idField;
        private bool idFieldSpecified;
        private string nameField;
        private string descriptionField;
        private string configurationField;
        private string authorField;
        private System.Nullable<System.DateTime> modifiedField;
        private System.Nullable<System.DateTime> createdField;
        private long orderField;
        private bool orderFieldSpecified;

        [XmlElement(ElementName = "Id")]
        public long Id
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
                RaisePropertyChanged("Id");
            }
        }

        [XmlIgnore()]
        public bool IdSpecified
        {
            get
            {
                return idFieldSpecified;
            }
            set
            {
                idFieldSpecified = value;
                RaisePropertyChanged("IdSpecified");
            }
        }

        [XmlElement(ElementName = "Name")]
        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
                RaisePropertyChanged("Name");
            }
        }

        [XmlElement(ElementName = "Description")]
        public string Description
        {
            get
            {
                return descriptionField;
            }
            set
            {
                descriptionField = value;
                RaisePropertyChanged("Description");
            }
        }

        [XmlElement(ElementName = "Configuration")]
        public string Configuration
        {
            get
            {
                return configurationField;
            }
            set
            {
                configurationField = value;
                RaisePropertyChanged("Configuration");
            }
        }

        [XmlElement(ElementName = "Author")]
        public string Author
        {
            get
            {
                return authorField;
            }
            set
            {
                authorField = value;
                RaisePropertyChanged("Author");
            }
        }

        [XmlElement(ElementName = "Modified")]
        public System.Nullable<System.DateTime> Modified
        {
            get
            {
                return modifiedField;
            }
            set
            {
                modifiedField = value;
                RaisePropertyChanged("Modified");
            }
        }

        [XmlIgnore()]
        public bool ModifiedSpecified
        {
            get
            {
                return this.Modified.HasValue;
            }
        }


        [XmlElement(ElementName = "Created")]
        public System.Nullable<System.DateTime> Created
        {
            get
            {
                return createdField;
            }
            set
            {
                createdField = value;
                RaisePropertyChanged("Created");
            }
        }

        [XmlIgnore()]
        public bool CreatedSpecified
        {
            get
            {
                return Created.HasValue;
            }
        }

        [XmlElement(ElementName = "Order")]
        public long Order
        {
            get
            {
                return orderField;
            }
            set
            {
                orderField = value;
                RaisePropertyChanged("Order");
            }
        }

        [XmlIgnore()]
        public bool OrderSpecified
        {
            get
            {
                return orderFieldSpecified;
            }
            set
            {
                orderFieldSpecified = value;
                RaisePropertyChanged("OrderSpecified");
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
