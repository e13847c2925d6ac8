/*
 * Builds a map feature around a TermActionFeature transfer object, which it fills from defaults,
 * from an existing object, from a point, from an Oracle data reader row or from a map Graphic's
 * attributes. Every property reads and writes straight through Dto, which is DynamicFeature cast
 * to TermActionFeature, and raises a change notification after each write. Update copies a
 * refreshed TermActionFeature into the wrapped object one field at a time. It then announces
 * SymbolType, which the renderer derives from the start time and the two type ids. Each
 * constructor assigns DynamicFeature before it sets any property, because every setter
 * dereferences Dto.
 */
using System;
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.TermActionDTO;
using GisPublicContracts.Graphic.TermAction;
using System.ComponentModel;
using Oracle.ManagedDataAccess.Client;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;
using DataReaderExtensions = WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao.DataReaderExtensions;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures
{
    /// <summary>
    /// DynamicFeature and PropertyChangedHandlers come from MapFeature, and this class keeps no
    /// state of its own beyond them.
    /// </summary>
    public class MapTermActionFeature : MapFeature
    {
        #region constructors
        /// <summary>
        /// A new feature gets a Point at default coordinates, so Geometry is not null from the
        /// start, and every other value keeps the TermActionFeature default.
        /// </summary>
        public MapTermActionFeature()
        {
            DynamicFeature = new TermActionFeature
            {
                Geometry = new Point()
            };
        }

        /// <summary>
        /// The dto is wrapped, not copied, so setters and Update write into the caller's object. A
        /// null dto leaves Dto null, and every property accessor then throws
        /// NullReferenceException.
        /// </summary>
        public MapTermActionFeature(TermActionFeature dto)
        {
            DynamicFeature = dto;
        }

        /// <summary>
        /// The given Point becomes the geometry itself, so later changes made to it show up in this
        /// feature.
        /// </summary>
        public MapTermActionFeature(Point pnt)
        {
            DynamicFeature = new TermActionFeature
            {                
                Geometry = pnt
            };
        }

        /// <summary>
        /// A null reader yields an empty TermActionFeature whose geometry this code does not set.
        /// </summary>
        public MapTermActionFeature(OracleDataReader reader)
        {
            DynamicFeature = new TermActionFeature();
            if (reader == null)
            {
                return;
            }            

            Id = reader.ToLong("K_TMI");
            Name = reader.ToString("N_TMI");
            TypeId = reader.ToLong("KC_TMI_TYP");
            GenTypeId = reader.ToLong("KC_TMI_PODTYP");
            // Zero counts as not given: a KC_TMI_PODTYP of 0 leaves GenTypeIdSpecified false, and
            // 5 sets it true. The flag reads back the value written on the line before, so the two
            // lines must stay in this order.
            GenTypeIdSpecified = Dto.GenTypeId != 0;
            Note = reader.ToString("POZNAMKA");
            StartTime = reader.ToDateTime("PLATI_OD");
            EndTime = reader.ToDateTime("PLATI_DO");
            SourceType = reader.ToLong("KC_ZDROJ");
            SourceTypeSpecified = Dto.SourceType != 0;
            ResponsiblePerson = reader.ToString("ZODP_OS");
            ResponsibleLegalEntity = reader.ToString("ZODP_PS");
            Ensure = reader.ToString("ZP_ZAJIST");
            Contact = reader.ToString("ZODP_TEL");
            SecondContact = reader.ToString("ZODP_TEL1");
            Address = reader.ToString("ADRESA");
            SubTypeName = reader.ToString("NC_TMI_PODTYP");
            Email = reader.ToString("ZODP_EMAIL");
            Passage = reader.ToBool("PRUJEZD_IZS");
            AdultCount = reader.ToLong("POC_DOSP");
            ChildrenCount = reader.ToLong("POC_DETI");
            Document = reader.ToString("DOC");
            // STEL is read here but not from the Graphic attributes.
            Stel = reader.ToString("STEL");
            // X comes from JTSK_Y and Y comes from JTSK_X, each negated. For example, JTSK_Y
            // 740000 and JTSK_X 1040000 give X -740000 and Y -1040000, with the same EPSG code
            // that the Graphic constructor uses.
            Geometry = new Point
            {
                X = -DataReaderExtensions.ToFloat(reader, "JTSK_Y"),
                Y = -DataReaderExtensions.ToFloat(reader, "JTSK_X"),
                EPSG = 102067
            };
        }

        /// <summary>
        /// A null graphic gives an empty TermActionFeature, as a null reader does. Values pass
        /// through Convert, so a null attribute becomes 0, false or DateTime.MinValue rather than
        /// null, and StartTime and EndTime are never null on this path. A negative id makes
        /// Convert.ToUInt32 throw OverflowException.
        /// </summary>
        public MapTermActionFeature(Graphic feature)
        {
            DynamicFeature = new TermActionFeature();
            if (feature == null)
            {
                return;
            }

            Id = Convert.ToUInt32(feature.Attributes["K_TMI"]);
            // The as cast gives null for any attribute value that is not a string, such as a
            // number.
            Name = feature.Attributes["N_TMI"] as string;           
            // This uses the same swap and negation of the JTSK columns as the reader constructor.
            Geometry = new Point
            {
                X = -Convert.ToSingle(feature.Attributes["JTSK_Y"]),
                Y = -Convert.ToSingle(feature.Attributes["JTSK_X"]),
                EPSG = 102067
            };
            TypeId = Convert.ToUInt32(feature.Attributes["KC_TMI_TYP"]);
            GenTypeId = Convert.ToUInt32(feature.Attributes["KC_TMI_PODTYP"]);
            GenTypeIdSpecified = Dto.GenTypeId != 0;
            Note = feature.Attributes["POZNAMKA"] as string;
            StartTime = Convert.ToDateTime(feature.Attributes["PLATI_OD"]);
            EndTime = Convert.ToDateTime(feature.Attributes["PLATI_DO"]);            
            SourceType = Convert.ToUInt32(feature.Attributes["KC_ZDROJ"]);
            SourceTypeSpecified = Dto.SourceType != 0;            
            Address = feature.Attributes["ADRESA"] as string;
            ResponsiblePerson = feature.Attributes["ZODP_OS"] as string;
            ResponsibleLegalEntity = feature.Attributes["ZODP_PS"] as string;
            Ensure = feature.Attributes["ZP_ZAJIST"] as string;
            Contact = feature.Attributes["ZODP_TEL"] as string;
            SecondContact = feature.Attributes["ZODP_TEL1"] as string;            
            SubTypeName = feature.Attributes["NC_TMI_PODTYP"] as string;
            Email = feature.Attributes["ZODP_EMAIL"] as string;
            Passage = Convert.ToBoolean(feature.Attributes["PRUJEZD_IZS"]);
            AdultCount = Convert.ToUInt32(feature.Attributes["POC_DOSP"]);
            ChildrenCount = Convert.ToUInt32(feature.Attributes["POC_DETI"]);
            // Document is set here and from the reader, and Update copies it from refreshed data.
            Document = feature.Attributes["DOC"] as string;
        }
        #endregion

        /// <summary>
        /// Replacing Dto swaps the wrapped object and raises only the Dto notification, so bindings
        /// on Name and the other forwarding properties are not told of the change.
        /// </summary>
        public TermActionFeature Dto
        {
            get => DynamicFeature as TermActionFeature;
            set
            {
                DynamicFeature = value;
                PropertyChanged.Raise(() => Dto);
            }
        }

        /// <summary>
        /// Each forwarding setter writes the DTO and raises its own name on every set, even when
        /// the value has not changed, and none of them raises SymbolType.
        /// </summary>
        public String Name
        {
            get => Dto.Name;
            set
            {
                Dto.Name = value;
                PropertyChanged.Raise(() => Name);
            }
        }
        public String Note
        {
            get => Dto.Note;
            set
            {
                Dto.Note = value;
                PropertyChanged.Raise(() => Note);
            }
        }
        public String ResponsiblePerson
        {
            get => Dto.ResponsiblePerson;
            set
            {
                Dto.ResponsiblePerson = value;
                PropertyChanged.Raise(() => ResponsiblePerson);
            }
        }
        public String ResponsibleLegalEntity
        {
            get => Dto.ResponsibleLegalEntity;
            set
            {
                Dto.ResponsibleLegalEntity = value;
                PropertyChanged.Raise(() => ResponsibleLegalEntity);
            }
        }
        public String Ensure
        {
            get => Dto.Ensure;
            set
            {
                Dto.Ensure = value;
                PropertyChanged.Raise(() => Ensure);
            }
        }
        public String Contact
        {
            get => Dto.Contact;
            set
            {
                Dto.Contact = value;
                PropertyChanged.Raise(() => Contact);
            }
        }
        public String SecondContact
        {
            get => Dto.SecondContact;
            set
            {
                Dto.SecondContact = value;
                PropertyChanged.Raise(() => SecondContact);
            }
        }
        public String Address
        {
            get => Dto.Address;
            set
            {
                Dto.Address = value;
                PropertyChanged.Raise(() => Address);
            }
        }
        public long TypeId
        {
            get => Dto.TypeId;
            set
            {
                Dto.TypeId = value;
                PropertyChanged.Raise(() => TypeId);
            }
        }
        public long GenTypeId
        {
            get => Dto.GenTypeId;
            set
            {
                Dto.GenTypeId = value;
                PropertyChanged.Raise(() => GenTypeId);
            }
        }
        /// <summary>
        /// The flag is not derived automatically. The constructors and Update set it from GenTypeId
        /// != 0, but setting GenTypeId directly leaves it as it was.
        /// </summary>
        public bool GenTypeIdSpecified
        {
            get => Dto.GenTypeIdSpecified;
            set
            {
                Dto.GenTypeIdSpecified = value;
                PropertyChanged.Raise(() => GenTypeIdSpecified);
            }
        }
        public long SourceType
        {
            get => Dto.SourceType;
            set
            {
                Dto.SourceType = value;
                PropertyChanged.Raise(() => SourceType);
            }
        }
        /// <summary>
        /// Like GenTypeIdSpecified, this flag follows SourceType only where the constructors or
        /// Update recompute it.
        /// </summary>
        public bool SourceTypeSpecified
        {
            get => Dto.SourceTypeSpecified;
            set
            {
                Dto.SourceTypeSpecified = value;
                PropertyChanged.Raise(() => SourceTypeSpecified);
            }
        }
        /// <summary>
        /// The type is nullable, but the Graphic constructor never leaves it null.
        /// </summary>
        public DateTime? StartTime
        {
            get => Dto.StartTime;
            set
            {
                Dto.StartTime = value;
                PropertyChanged.Raise(() => StartTime);
            }
        }
        public DateTime? EndTime
        {
            get => Dto.EndTime;
            set
            {
                Dto.EndTime = value;
                PropertyChanged.Raise(() => EndTime);
            }
        }
        /// <summary>
        /// Any Geometry can be stored here, though Update keeps only Point values.
        /// </summary>
        public Geometry Geometry
        {
            get => Dto.Geometry;
            set
            {
                Dto.Geometry = value;
                PropertyChanged.Raise(() => Geometry);
            }
        }
        public String SubTypeName
        {
            get => Dto.SubTypeName;
            set
            {
                Dto.SubTypeName = value;
                PropertyChanged.Raise(() => SubTypeName);
            }
        }
        public String Email
        {
            get => Dto.Email;
            set
            {
                Dto.Email = value;
                PropertyChanged.Raise(() => Email);
            }
        }
        public bool Passage
        {
            get => Dto.Passage;
            set
            {
                Dto.Passage = value;
                PropertyChanged.Raise(() => Passage);
            }
        }
        public long AdultCount
        {
            get => Dto.AdultCount;
            set
            {
                Dto.AdultCount = value;
                PropertyChanged.Raise(() => AdultCount);
            }
        }
        public long ChildrenCount
        {
            get => Dto.ChildrenCount;
            set
            {
                Dto.ChildrenCount = value;
                PropertyChanged.Raise(() => ChildrenCount);
            }
        }
        public String Document
        {
            get => Dto.Document;
            set
            {
                Dto.Document = value;
                PropertyChanged.Raise(() => Document);
            }
        }
        public String Stel
        {
            get => Dto.Stel;
            set
            {
                Dto.Stel = value;
                PropertyChanged.Raise(() => Stel);
            }
        }

        /// <summary>
        /// The value is recomputed on every read from StartTime, TypeId and GenTypeId. Their
        /// setters do not raise SymbolType, so only Update tells listeners that it may have
        /// changed.
        /// </summary>
        public string SymbolType => TermActionRenderer.GetTermActionType(StartTime, TypeId, GenTypeId).ToString();

        /// <summary>
        /// Anything that is not a TermActionFeature, null included, is ignored. Values go through
        /// the setters, so each one raises its own notification, and they are written into the
        /// current DTO rather than replacing it.
        /// </summary>
        public override void Update(DynamicFeature aNewObj)
        {
            if (!(aNewObj is TermActionFeature newTaObj)) return;

            Id = newTaObj.Id;
            Name = newTaObj.Name;
            TypeId = newTaObj.TypeId;
            GenTypeId = newTaObj.GenTypeId;
            // The flags are recomputed from the copied ids rather than taken from newTaObj's own
            // flags.
            GenTypeIdSpecified = GenTypeId != 0;
            Note = newTaObj.Note;
            StartTime = newTaObj.StartTime;
            EndTime = newTaObj.EndTime;
            SourceType = newTaObj.SourceType;
            SourceTypeSpecified = SourceType != 0;
            ResponsiblePerson = newTaObj.ResponsiblePerson;
            ResponsibleLegalEntity = newTaObj.ResponsibleLegalEntity;
            Ensure = newTaObj.Ensure;
            Contact = newTaObj.Contact;
            SecondContact = newTaObj.SecondContact;
            Address = newTaObj.Address;
            Email = newTaObj.Email;
            SubTypeName = newTaObj.SubTypeName;
            Passage = newTaObj.Passage;
            AdultCount = newTaObj.AdultCount;
            ChildrenCount = newTaObj.ChildrenCount;
            Document = newTaObj.Document;
            // A fresh Point is built so this feature does not share a Geometry instance with
            // aNewObj. Any geometry that is not a Point clears Geometry to null.
            if (newTaObj.Geometry is Point newTaGeometry)
            {
                Geometry = new Point
                {
                    X = newTaGeometry.X,
                    Y = newTaGeometry.Y,
                    EPSG = newTaGeometry.EPSG,
                };
            }
            else
            {
                Geometry = null;
            }

            // This is raised last, after StartTime, TypeId and GenTypeId hold their new values.
            PropertyChanged.Raise(() => SymbolType);
        }

        /// <summary>
        /// The setters in this class raise on the MapFeature event, which every handler sees.
        /// </summary>
        private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;
    }
}
