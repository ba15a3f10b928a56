/*
 * Plain property classes that mirror database tables and stored-procedure result rows, with no
 * logic of their own. A Table attribute gives the table each class maps to, and that table name
 * can differ from the class name. Classes that implement IDbBase return the name of their key
 * property from GetPrimaryKey as a string, not its value. The Zone table is mapped twice: once
 * with Options as a raw string and once as a ConfigurationOptionList. A Unit row plus
 * alarm-reference columns also appears flattened into one result class.
 */
using RcSqlDbContext.Attributes;

namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    /// <summary>
    /// The mapped table is "Drawing", so any lookup of the table must come from this attribute and
    /// not from the class name.
    /// </summary>
    [Table("Drawing")]
    public class DrawingBase : IDbBase
    {
        /// <summary>
        /// This property's name is what GetPrimaryKey returns, so the two must stay spelled the
        /// same.
        /// </summary>
        public int PkDrawing { get; set; }
        public string Name { get; set; }
        public byte[] DrawingImage { get; set; }
        /// <summary>
        /// Options is typed as ConfigurationOptionList here and in most classes below; only
        /// ZoneBase keeps it as a plain string.
        /// </summary>
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }
        public string Description { get; set; }
        public int FkParent { get; set; }
        public bool ShowInRcontrol { get; set; }

        /// <summary>
        /// GetPrimaryKey returns the key property's name as a literal rather than a value, so
        /// renaming PkDrawing without changing this string leaves the two out of step.
        /// </summary>
        public string GetPrimaryKey() { return "PkDrawing"; }
    }


    /// <summary>
    /// Each row links one drawing to one camera through the integer foreign keys FkDrawing and
    /// FkCamera, and adds its own name, options and icon reference.
    /// </summary>
    [Table("DrawingCamera")]
    public class DrawingCameraBase : IDbBase
    {
        public int PkDrawingCamera { get; set; }
        public int FkDrawing { get; set; }
        public int FkCamera { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }
        public int FkDrawingItemIcon { get; set; }

        public string GetPrimaryKey() { return "PkDrawingCamera"; }
    }


    /// <summary>
    /// A door placed on a drawing is tied to a unit and carries two separate icon keys,
    /// FkOpenedIcon and FkClosedIcon.
    /// </summary>
    [Table("DrawingDoor")]
    public class DrawingDoorBase : IDbBase
    {
        public int PkDrawingDoor { get; set; }
        public int FkDrawing { get; set; }
        public int FkUnit { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }
        public int FkOpenedIcon { get; set; }
        public int FkClosedIcon { get; set; }

        public string GetPrimaryKey() { return "PkDrawingDoor"; }
    }


    /// <summary>
    /// Both FkDrawing and FkDrawingLink are drawing references, so one row connects two drawings.
    /// </summary>
    [Table("DrawingLinkDrawing")]
    public class DrawingLinkDrawingBase : IDbBase
    {
        public int PkDrawingLinkDrawing { get; set; }
        public int FkDrawing { get; set; }
        public int FkDrawingLink { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }

        public string GetPrimaryKey() { return "PkDrawingLinkDrawing"; }
    }


    /// <summary>
    /// The class name says AlarmSection, but the table and key are DrawingSection, so code
    /// searching by class name will not find the table name.
    /// </summary>
    [Table("DrawingSection")]
    public class DrawingAlarmSectionBase : IDbBase
    {
        
        public int PkDrawingSection { get; set; }
        public int FkDrawing { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }
        public int FkDrawingItemIcon { get; set; }
        /// <summary>
        /// Type, FkZone, FkUnit and UnitIONumber have the same shape as the matching fields of
        /// AlarmRefBase.
        /// </summary>
        public int Type { get; set; }
        public int FkZone { get; set; }
        public int FkUnit { get; set; }
        public int UnitIONumber { get; set; }

        public string GetPrimaryKey() { return "PkDrawingSection"; }
    }

    /// <summary>
    /// This class has no access modifier, so it is internal to the assembly. It also breaks the
    /// Pk/Fk naming pattern, with key ID and foreign key DrawingId.
    /// </summary>
    [Table("DrawingUnit")]
    class DrawingUnitBase : IDbBase
    {
        public int ID { get; set; }
        public int DrawingId { get; set; }
        public int FkUnitId { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public int Type { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }

        public string GetPrimaryKey() { return "ID"; }
    }

    /// <summary>
    /// Despite the AlarmArea class name, rows come from the DrawingZone table and are keyed by
    /// PkDrawingZone.
    /// </summary>
    [Table("DrawingZone")]
    public class DrawingAlarmAreaBase : IDbBase
    {
        public int PkDrawingZone { get; set; }
        public int FkDrawing { get; set; }
        public int FkZone { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string RaSecurityField { get; set; }

        public string GetPrimaryKey() { return "PkDrawingZone"; }
    }

    /// <summary>
    /// This class has no Table attribute and does not implement IDbBase, so it has no
    /// GetPrimaryKey. It only holds alarm-reference columns read by other means.
    /// </summary>
    public class AlarmRefBase
    {
        public int PkNumber { get; set; }
        public int Type { get; set; }
        public int FkZone { get; set; }
        public int FkUnit { get; set; }
        public int UnitIoNumber { get; set; }
        public int FkInOutType { get; set; }
        public int AlarmAddress { get; set; }
        public ConfigurationOptionList Options { get; set; }
    }

    /// <summary>
    /// Although the name starts with I, this is a class, not an interface, and it holds a single
    /// UnitId column.
    /// </summary>
    public class IAlarmRefsUnitId
    {
        public int UnitId { get; set; }
    }

    /// <summary>
    /// It declares no members of its own, so its shape is exactly that of AlarmRefBase under a
    /// separate type name.
    /// </summary>
    public class IAlarmRefsWithUnitOption : AlarmRefBase
    {
    }

    /// <summary>
    /// Alarm systems are stored in the Domain table and keyed by PkNumber.
    /// </summary>
    [Table("Domain")]
    public class AlarmSystemBase : IDbBase
    {
        public int PkNumber { get; set; }
        public string Name { get; set; }
        public int FkCon { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public int RaSystem { get; set; }
        public int SendOptions { get; set; }
        public int FkResistorLevel { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public int Disconnected { get; set; }
        public int OpcXmlNodeId { get; set; }

        public string GetPrimaryKey() { return "PkNumber"; }
    }

    public class IAlarmSystemWithAlarmAreaCount : AlarmSystemBase
    {
        /// <summary>
        /// The extra ALARMAREACOUNT column is upper case, so a result column carrying the count
        /// must match that name.
        /// </summary>
        public int ALARMAREACOUNT { get; set; }
    }

    /// <summary>
    /// ConfigurationOption is a simple name/value pair of strings.
    /// </summary>
    public class ConfigurationOption
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public ConfigurationOption(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The parameterless constructor leaves Name and Value null, so code that needs one can
        /// create an instance and fill the properties afterwards.
        /// </summary>
        public ConfigurationOption()
        { }
    }

    /// <summary>
    /// DomainBase has no Table attribute and no IDbBase. It uses Number instead of the PkNumber
    /// used by AlarmSystemBase for the Domain table.
    /// </summary>
    public class DomainBase
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public ConfigurationOptionList Options { get; set; }
    }

    /// <summary>
    /// Reader is internal and has no table mapping.
    /// </summary>
    class Reader
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The ResultClass attribute names this class itself as the result type. Its properties flatten
    /// a joined row: alarm-reference columns first, then unit columns. Names that clash between the
    /// two parts get numeric suffixes, so Type0 (int) and Type1 (string), and Options0, Options1
    /// and Options2 (all strings).
    /// </summary>
    [ResultClass(typeof(SP_42_Get_By_Type_ZoneId_UnitId))]
    public class SP_42_Get_By_Type_ZoneId_UnitId
    {
        public int PkNumber { get; set; }
        public int Type0 { get; set; }
        public int FkZone { get; set; }
        public int FkUnit { get; set; }
        public int UnitIONumber { get; set; }
        public int FkInOutType { get; set; }
        public int AlarmAddress { get; set; }
        public string Options0 { get; set; }

        /// <summary>
        /// From here on, the columns follow UnitBase, with two differences: Options arrives as the
        /// string Options1, and AllocStatus is a nullable int.
        /// </summary>
        public int PkUnitNumber { get; set; }
        public int ConNumber { get; set; }
        public string Name { get; set; }
        public int BusType { get; set; }
        public string Options1 { get; set; }
        public int Parent { get; set; }
        public string Pos { get; set; }
        public string Type1 { get; set; }
        public int Version { get; set; }
        public int State { get; set; }
        public string Information { get; set; }
        public string LastEvent { get; set; }
        public string Other { get; set; }
        public int RaSystem { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        /// <summary>
        /// AllocStatus is int? here, unlike the non-nullable int in UnitBase, so a null column
        /// value can be held in this row.
        /// </summary>
        public int? AllocStatus { get; set; }
        public string ConfigOptions { get; set; }
        public string EventOptions { get; set; }
        public string EventInfoText { get; set; }
        public string FkRemoteObjectActivate { get; set; }
        public string FkRemoteObjectAccessOne { get; set; }
        public string FkRemoteObjectAccessTwo { get; set; }
        public int FkPhoneUnit { get; set; }
        public int IAlarmRefsOK { get; set; }
        public string PortInfo { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string ReaderConfig { get; set; }
        public int OpcNodeId { get; set; }
        public string Options2 { get; set; }
    }

    [Table("Unit")]
    public class UnitBase : IDbBase
    {
        public int PkUnitNumber { get; set; }
        public int ConNumber { get; set; }
        public string Name { get; set; }
        public int BusType { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public int Parent { get; set; }
        public string Pos { get; set; }
        /// <summary>
        /// Type is a string column; OfflineUnitConverter parses the same kind of field with
        /// int.Parse.
        /// </summary>
        public string Type { get; set; }
        public int Version { get; set; }
        public int State { get; set; }
        public string Information { get; set; }
        public string LastEvent { get; set; }
        public string Other { get; set; }
        public int RaSystem { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public int AllocStatus { get; set; }
        public string ConfigOptions { get; set; }
        public string EventOptions { get; set; }
        public string EventInfoText { get; set; }
        public string FkRemoteObjectActivate { get; set; }
        public string FkRemoteObjectAccessOne { get; set; }
        public string FkRemoteObjectAccessTwo { get; set; }
        public int FkPhoneUnit { get; set; }
        public int IAlarmRefsOK { get; set; }
        public string PortInfo { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public string ReaderConfig { get; set; }
        public int OpcNodeId { get; set; }

        /// <summary>
        /// The key is PkUnitNumber, the property that CentralUnitConverter copies to and from
        /// CentralUnit.Id.
        /// </summary>
        public string GetPrimaryKey() { return "PkUnitNumber"; }
    }

    /// <summary>
    /// ZoneBase maps the Zone table but does not implement IDbBase, and it keeps Options as a raw
    /// string.
    /// </summary>
    [Table("Zone")]
    public class ZoneBase
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public int FkConNr { get; set; }
        public byte[] Units { get; set; }
        public string Options { get; set; }
        public int Owner { get; set; }
        public byte[] Field1 { get; set; }
        public byte[] Field2 { get; set; }
        public byte[] Field3 { get; set; }
        public byte[] Field4 { get; set; }
        public byte[] Filed5 { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public int RaSystem { get; set; }
        public int AllocStatus { get; set; }
        public int BookMaxObjects { get; set; }
        public int BookMaxPeriods { get; set; }
        public int BookPrimary { get; set; }
        public int BookMaxDays { get; set; }
        public int FkFolder { get; set; }
        public int AlarmEx { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public int OpcXmlNodeId { get; set; }
    }

    public class ZoneWithChildCount : ZoneBase
    {
        /// <summary>
        /// CHILDREN is an extra upper-case column carrying a child count on top of the Zone
        /// columns.
        /// </summary>
        public int CHILDREN { get; set; }
    }

    /// <summary>
    /// AlarmAreaBase maps the same Zone table as ZoneBase with the same columns. It differs only in
    /// implementing IDbBase with key Number and in typing Options as ConfigurationOptionList.
    /// </summary>
    [Table("Zone")]
    public class AlarmAreaBase : IDbBase
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public int FkConNr { get; set; }
        public byte[] Units { get; set; }
        public ConfigurationOptionList Options { get; set; }
        public int Owner { get; set; }
        public byte[] Field1 { get; set; }
        public byte[] Field2 { get; set; }
        public byte[] Field3 { get; set; }
        public byte[] Field4 { get; set; }
        public byte[] Filed5 { get; set; }
        public string RaStamp { get; set; }
        public string RaSecurityField { get; set; }
        public int RaSystem { get; set; }
        public int AllocStatus { get; set; }
        public int BookMaxObjects { get; set; }
        public int BookMaxPeriods { get; set; }
        public int BookPrimary { get; set; }
        public int BookMaxDays { get; set; }
        public int FkFolder { get; set; }
        public int AlarmEx { get; set; }
        public byte[] RaSecurityGroups { get; set; }
        public int OpcXmlNodeId { get; set; }

        public string GetPrimaryKey() { return "Number"; }
    }
}
