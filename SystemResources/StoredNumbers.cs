namespace SystemResources
{
    // Numbers stored in RaServer's tables; the code names no member of DrawingUnitRelationType and does not give
    // the numbers of the data formats.

    /// <summary>
    /// Kind of a drawing's relation to a unit.
    /// </summary>
    public enum DrawingUnitRelationType
    {
    }

    /// <summary>
    /// Format of converted drawing data.
    /// </summary>
    public enum DataFormatType
    {
        AREA,
        BMP,
        JPG,
        CONCATENATED_OBJECTS
    }

    /// <summary>
    /// How a unit is drawn.
    /// </summary>
    public enum UnitVisualStyle
    {
        A10V4,
        A10V5,
        A15Controller,
        A1Slave,
        AccessSingle10V4,
        AccessSingleFeig,
        AccessSinglePlusFeig,
        Controller,
        Controller50,
        Controller51,
        MultimediaProxReader,
        ProXL,
        SimpleProxReader,
        Taster
    }
}
