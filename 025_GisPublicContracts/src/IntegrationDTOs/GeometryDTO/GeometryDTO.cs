using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.GeometryDTO
{
    [Serializable()]
    [XmlInclude(typeof(Polygon))]
    [XmlInclude(typeof(Point))]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(CircleSection))]
    [JsonDerivedType(typeof(Geometry), typeDiscriminator: nameof(Geometry))]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [JsonDerivedType(typeof(Polygon), typeDiscriminator: nameof(Polygon))]
    [JsonDerivedType(typeof(Point), typeDiscriminator: nameof(Point))]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", TypeName = "Geometry")]
    [JsonDerivedType(typeof(CircleSection), typeDiscriminator: nameof(CircleSection))]
    [XmlRoot("Geometry", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", IsNullable = true)]
    public partial class Geometry : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        private int ePSGField;

        [XmlAttribute(AttributeName = "EPSG")]
        public int EPSG
        {
            get
            {
                return this.ePSGField;
            }
            set
            {
                this.ePSGField = value;
                this.RaisePropertyChanged("EPSG");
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

    [Serializable()]
    [XmlInclude(typeof(CircleSection))]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [JsonDerivedType(typeof(Point), typeDiscriminator: nameof(Point))]
    [JsonDerivedType(typeof(CircleSection), typeDiscriminator: nameof(CircleSection))]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", TypeName = "Point")]
    [XmlRoot("Point", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", IsNullable = true)]
    public partial class Point : Geometry
    {

        private float xField;

        private float yField;

        private float zField;

        private bool zFieldSpecified;

        [XmlAttribute(AttributeName = "X")]
        public float X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
                this.RaisePropertyChanged("X");
            }
        }

        [XmlAttribute(AttributeName = "Y")]
        public float Y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
                this.RaisePropertyChanged("Y");
            }
        }

        [XmlAttribute(AttributeName = "Z")]
        public float Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
                this.RaisePropertyChanged("Z");
            }
        }

        [XmlIgnore()]
        public bool ZSpecified
        {
            get
            {
                return zFieldSpecified;
            }
            set
            {
                zFieldSpecified = value;
                RaisePropertyChanged("ZSpecified");
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", TypeName = "Polygon")]
    [XmlRoot("Polygon", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", IsNullable = true)]
    public partial class Polygon : Geometry
    {
        private System.Collections.Generic.List<Point> ringField;

        [XmlElement("Ring", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Point> Ring
        {
            get
            {
                return this.ringField;
            }
            set
            {
                this.ringField = value;
                this.RaisePropertyChanged("Ring");
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", TypeName = "CircleSection")]
    [XmlRoot("CircleSection", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeometryDTO.xsd", IsNullable = true)]
    public partial class CircleSection : Point
    {
        private long startField;
        private long stopField;
        private long radiusInField;
        private bool radiusInFieldSpecified;
        private long radiusOutField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Start")]
        public long Start
        {
            get
            {
                return startField;
            }
            set
            {
                startField = value;
                RaisePropertyChanged("Start");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Stop")]
        public long Stop
        {
            get
            {
                return stopField;
            }
            set
            {
                stopField = value;
                RaisePropertyChanged("Stop");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "RadiusIn")]
        public long RadiusIn
        {
            get
            {
                return radiusInField;
            }
            set
            {
                radiusInField = value;
                RaisePropertyChanged("RadiusIn");
            }
        }

        [XmlIgnore()]
        public bool RadiusInSpecified
        {
            get
            {
                return radiusInFieldSpecified;
            }
            set
            {
                radiusInFieldSpecified = value;
                RaisePropertyChanged("RadiusInSpecified");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "RadiusOut")]
        public long RadiusOut
        {
            get
            {
                return radiusOutField;
            }
            set
            {
                radiusOutField = value;
                RaisePropertyChanged("RadiusOut");
            }
        }
    }
}
