using System;
using System.Xml.Linq;
using System.Runtime.InteropServices;

namespace DaldaLia.M5.UtilsLib
{
    /// <summary>
    /// COM-visible XML export for Swedish "Personalliggare" (work persons) files.
    /// This class wraps the .NET XLinq builder to expose methods that match the
    /// earlier COM-era API used by native code (M5 Admin / M5 Server GUI).
    /// </summary>
    /// <remarks>
    /// Usage pattern (typical):
    /// 1. Call <see cref="CreateExportDocSKV"/>.
    /// 2. Optionally call <see cref="AddExportFilterPeriodSKV"/>, <see cref="AddExportFilterUserSKV"/>, <see cref="AddExportFilterCompanySKV"/>.
    /// 3. Call <see cref="CreateWorkPlaceSKV"/> for each work place you want to export.
    /// 4. Inside a work place call <see cref="AddEventSKV"/> (and optionally <see cref="SetAdjustmentSKV"/> right before adding the affected event).
    /// 5. Finally call <see cref="SaveExportDocSKV"/> to persist the XML (file name computed from current date and first-workplace identity).
    ///
    /// Notes / behavior preserved from original implementation:
    /// - Any method that fails throws an Exception (caught by unmanaged COM clients and turned into failure).
    /// - Identifier fields (e.g. identitetsnummer) are trimmed of "-" when required (this preserves behavior from original code).
    /// - Files are still saved with a ".xml" extension naming convention, e.g. EPL_{workplaceIdentity}_YYYY-MM-DD_HHMMSS.xml
    /// </remarks>
    [Guid("54DA53BE-6F30-4773-88E0-3A7F780455F5")]
    public class EPLXMLExport : ISKVEPLXMLExportManagedInterface
    {
        /// <summary>The XDocument holding the generated export.</summary>
        private XDocument exportXmlDocument;

        /// <summary>Root element of the exported document.</summary>
        private XElement rootElement;

        /// <summary>Metadata element that holds filters and creation info.</summary>
        private XElement metaDataElement;

        /// <summary>Current work place element being populated.</summary>
        private XElement workPlaceElement;

        /// <summary>Container element that holds all activity log events for the current work place.</summary>
        private XElement workEventLoggsElement;

        /// <summary>Transient adjustment element that is attached to the next added event (if set).</summary>
        private XElement workEventAdjustElement;

        /// <summary>Formatted current date/time string used for file naming and metadata.</summary>
        private string exportDateTime;

        /// <summary>Identity of the work place (used to build the output file name).</summary>
        private string workPlaceIdentity;

        /// <summary>XML namespace for the personalliggare schema.</summary>
        private XNamespace pl = "se/skatteverket/ke/pl/1.1";

        /// <summary>
        /// Create a new export document and place holders for root elements.
        /// Must be called before any other export methods.
        /// </summary>
        /// <param name="currentDateTime">Current date string, format: YYYYMMDDHHmmss (used for file naming and metadata).</param>
        /// <param name="versionSoftware">Software version string (included in the metadata).</param>
        public void CreateExportDocSKV(string currentDateTime, string versionSoftware)
        {
            // CreateExportDocSKV must run first. It resets workPlaceIdentity to "", which
            // CreateWorkPlaceSKV reads, and sets the date used by SaveExportDocSKV.
            exportDateTime = currentDateTime;
            workPlaceIdentity = "";

            //set namespaces (reason in original code, don't change)
            XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

            //create root and metadata structure
            exportXmlDocument = new XDocument();
            // The root and all elements use the pl namespace, while the xsi prefix only carries
            // schemaLocation.
            rootElement = new XElement(pl + "Personalliggare",
                                       new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                                       new XAttribute(XNamespace.Xmlns + "pl", "se/skatteverket/ke/pl/1.1"),
                                       new XAttribute(xsi + "schemaLocation", "se/skatteverket/ke/pl/1.1 http://xmls.skatteverket.se/se/skatteverket/ke/pl/V1.1/personalliggare.xsd"));
            exportXmlDocument.Add(rootElement);
            // Metadata is added to the root before any work place, so it always comes first in the
            // output.
            metaDataElement = new XElement(pl + "Metadata");
            metaDataElement.Add(new XElement(pl + "Verksamhetstyp", "Bygg"));
            XElement xCreatedElement = new XElement(pl + "Skapad");
            {
                // The input needs at least 14 characters in the form YYYYMMDDHHmmss, which becomes
                // YYYY-MM-DDTHH:mm:ss. Shorter input throws ArgumentOutOfRangeException to the COM
                // caller.
                xCreatedElement.Add(new XElement(pl + "TidpunktSkapad",
                                               currentDateTime.Substring(0, 4) + "-" +
                                               currentDateTime.Substring(4, 2) + "-" +
                                               currentDateTime.Substring(6, 2) + "T" +
                                               currentDateTime.Substring(8, 2) + ":" +
                                               currentDateTime.Substring(10, 2) + ":" +
                                               currentDateTime.Substring(12, 2)));
                xCreatedElement.Add(new XElement(pl + "SkapadAvMjukvara", "R-CARD M5"));
                xCreatedElement.Add(new XElement(pl + "Mjukvaruversion", versionSoftware));
            }
            metaDataElement.Add(xCreatedElement);
            rootElement.Add(metaDataElement);
        }

        /// <summary>
        /// Add optional filter elements for time period. Either or both parameters may be empty strings ("").
        /// </summary>
        /// <param name="startDateTime">Start date/time (YYYYMMDDHHmmss) or empty string to skip.</param>
        /// <param name="endDateTime">End date/time (YYYYMMDDHHmmss) or empty string to skip.</param>
        public void AddExportFilterPeriodSKV(string startDateTime, string endDateTime)
        {
            //create filter element
            XElement filterElement = new XElement(pl + "FilterBygg");

            //check if start / end times filter should be added
            XElement periodElement = new XElement(pl + "Period");
            // An empty string skips that bound. If both are empty, an empty Period element is
            // still written.
            if (startDateTime.Length > 0)
            {
                periodElement.Add(new XElement(pl + "From",
                                               startDateTime.Substring(0, 4) + "-" +
                                               startDateTime.Substring(4, 2) + "-" +
                                               startDateTime.Substring(6, 2) + "T" +
                                               startDateTime.Substring(8, 2) + ":" +
                                               startDateTime.Substring(10, 2) + ":" +
                                               startDateTime.Substring(12, 2)));
            }
            // End dates have the same 14-character requirement as start dates.
            if (endDateTime.Length > 0)
            {
                periodElement.Add(new XElement(pl + "Tom",
                                               endDateTime.Substring(0, 4) + "-" +
                                               endDateTime.Substring(4, 2) + "-" +
                                               endDateTime.Substring(6, 2) + "T" +
                                               endDateTime.Substring(8, 2) + ":" +
                                               endDateTime.Substring(10, 2) + ":" +
                                               endDateTime.Substring(12, 2)));
            }
            // Each filter call adds its own FilterBygg element rather than extending an existing
            // one.
            filterElement.Add(periodElement);
            metaDataElement.Add(filterElement);
        }

        /// <summary>
        /// Add optional filter element for a verksam person (user) filter.
        /// The identity value is trimmed of dashes (to match earlier behavior).
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <param name="userIdentity">User identity (dashes will be removed).</param>
        public void AddExportFilterUserSKV(string userName, string userIdentity)
        {
            //create filter element
            XElement filterElement = new XElement(pl + "FilterBygg");

            XElement userElement = new XElement(pl + "VerksamPerson");
            userElement.Add(new XElement(pl + "Namn", userName));
            // Only filter, developer and adjustment identities lose their dashes. Event identities
            // in AddEventSKV are written as given.
            userElement.Add(new XElement(pl + "Identitetsnummer", TrimIdentity(userIdentity)));
            filterElement.Add(userElement);
            metaDataElement.Add(filterElement);
        }

        /// <summary>
        /// Add optional filter element for construction company (bygg verksamhetsbedrivare).
        /// The identity value is trimmed of dashes (to match earlier behavior).
        /// </summary>
        /// <param name="companyName">Company name.</param>
        /// <param name="companyIdentity">Organisation number (dashes will be removed).</param>
        public void AddExportFilterCompanySKV(string companyName, string companyIdentity)
        {
            //create filter element
            XElement filterElement = new XElement(pl + "FilterBygg");

            XElement companyElement = new XElement(pl + "Byggverksamhetsbedrivare");
            companyElement.Add(new XElement(pl + "Namn", companyName));
            companyElement.Add(new XElement(pl + "Organisationsnummer", TrimIdentity(companyIdentity)));
            filterElement.Add(companyElement);
            metaDataElement.Add(filterElement);
        }

        /// <summary>
        /// Create work place element and populate required fields.
        /// Also initializes the aktivitetslogg container element to which <see cref="AddEventSKV"/> will add events.
        /// </summary>
        /// <param name="workPlaceIdentity">Identity/code for the work place (used in the identification attribute and in the exported filename).</param>
        /// <param name="workDeveloper">Construction developer name.</param>
        /// <param name="workDeveloperIdentity">Organisation number of the construction developer.</param>
        public void CreateWorkPlaceSKV(string workPlaceIdentity, string workDeveloper, string workDeveloperIdentity)
        {
            //clear work event adjust element just in case...
            workEventAdjustElement = null;

            //save work place identity, to be used to name the file
            if (this.workPlaceIdentity.Length == 0)
            {
                //save the first workplace found, to be used in naming export file.
                this.workPlaceIdentity = workPlaceIdentity;
            }
            else
            {
                //if more than one work place is exported, just use XXX in the file naming
                this.workPlaceIdentity = "XXX";
            }

            //create workplace element
            workPlaceElement = new XElement(pl + "ArbetsplatsBygg");

            //add identification attribute
            XAttribute idAttribute = new XAttribute("Identifikationsnummer", workPlaceIdentity);
            workPlaceElement.Add(idAttribute);

            //add construction developer, also trimmed org number to match earlier behavior
            XElement byggherreElement = new XElement(pl + "Byggherre");
            byggherreElement.Add(new XElement(pl + "Namn", workDeveloper));
            byggherreElement.Add(new XElement(pl + "Organisationsnummer", TrimIdentity(workDeveloperIdentity)));
            workPlaceElement.Add(byggherreElement);

            //create the events log container that AddEventSKV will fill
            workEventLoggsElement = new XElement(pl + "Aktivitetslogg");
            // Later AddEventSKV calls write into this container, so events always go to the most
            // recently created work place.
            workPlaceElement.Add(workEventLoggsElement);

            //add to root element
            rootElement.Add(workPlaceElement);
        }

        /// <summary>
        /// Create an adjustment element (rattelse). This element is stored and later attached
        /// to the next event added via <see cref="AddEventSKV"/> because the XML format places
        /// rattelse inside the aktivitet element.
        /// The identity value is trimmed of dashes (to match earlier behavior).
        /// </summary>
        /// <param name="eventPrimaryKey">Primary key (id) of the event that is affected by the adjustment.</param>
        /// <param name="adjustType">0 = makulerar (voids the affected event), 1 = ersätter (replaces the affected event).</param>
        /// <param name="adminName">Name of the administrator making the correction.</param>
        /// <param name="adminIdentity">Identity (personnummer) of the administrator (dashes removed on export).</param>
        public void SetAdjustmentSKV(int eventPrimaryKey, int adjustType, string adminName, string adminIdentity)
        {
            string adjustTypeName = "";

            //create rattelse element
            workEventAdjustElement = new XElement(pl + "Rattelse");
            workEventAdjustElement.Add(new XElement(pl + "RattarAktivitet", eventPrimaryKey.ToString()));

            //determine adjust type and take action
            switch (adjustType)
            {
                case 0: adjustTypeName = "Makulerar"; break;
                case 1: adjustTypeName = "Ersatter"; break;
            }
            workEventAdjustElement.Add(new XElement(pl + "Rattelsetyp", adjustTypeName));

            //add rattelse creator (admin details)
            XElement performedByElement = new XElement(pl + "UtfordAv");
            performedByElement.Add(new XElement(pl + "Namn", adminName));
            performedByElement.Add(new XElement(pl + "Identitetsnummer", TrimIdentity(adminIdentity)));
            workEventAdjustElement.Add(performedByElement);
        }

        /// <summary>
        /// Add an activity event (aktivitet) to the current work place's logg.
        /// If a rattelse has been set via <see cref="SetAdjustmentSKV"/>, it will be added to this event.
        /// Optional company, start / end times and comment may be provided.
        /// </summary>
        /// <param name="eventPrimaryKey">Unique id (aktivitetsid) for the event.</param>
        /// <param name="loggDateTime">Log timestamp (YYYYMMDDHHmmss).</param>
        /// <param name="userName">Name of the worker (verksam person).</param>
        /// <param name="userIdentity">Worker identity (personnummer), exported as given.</param>
        /// <param name="startDateTime">Start of shift (YYYYMMDDHHmmss) - may be empty string.</param>
        /// <param name="endDateTime">End of shift (YYYYMMDDHHmmss) - may be empty string.</param>
        /// <param name="commentValue">Optional comment to include in the event.</param>
        /// <param name="companyName">Optional company name - if provided, a company element is added.</param>
        /// <param name="companyIdentity">Optional company orgnr - used together with the company name.</param>
        public void AddEventSKV(int eventPrimaryKey, string loggDateTime, string userName, string userIdentity, string startDateTime, string endDateTime, string commentValue, string companyName, string companyIdentity)
        {
            //create activity element
            XElement workEventElement = new XElement(pl + "Aktivitet");

            //add identification
            // AddEventSKV must follow CreateWorkPlaceSKV, because the event is appended to
            // workEventLoggsElement at the end.
            XAttribute idAttribute = new XAttribute("AktivitetsID", eventPrimaryKey.ToString());
            workEventElement.Add(idAttribute);

            //add log date-time
            workEventElement.Add(new XElement(pl + "Loggtidpunkt",
                                              loggDateTime.Substring(0, 4) + "-" +
                                              loggDateTime.Substring(4, 2) + "-" +
                                              loggDateTime.Substring(6, 2) + "T" +
                                              loggDateTime.Substring(8, 2) + ":" +
                                              loggDateTime.Substring(10, 2) + ":" +
                                              loggDateTime.Substring(12, 2)));

            //if an adjust event has been set, add it to the event.
            if (workEventAdjustElement != null)
            {
                // The pending adjustment is consumed by this event only. Clearing it stops it from
                // attaching to later events.
                workEventElement.Add(workEventAdjustElement);
                //clear it again
                workEventAdjustElement = null;
            }

            //check if worker is working for someone else
            if (companyName.Length > 0)
            {
                XElement companyElement = new XElement(pl + "Byggverksamhetsbedrivare");
                companyElement.Add(new XElement(pl + "Namn", companyName));
                companyElement.Add(new XElement(pl + "Organisationsnummer", companyIdentity));
                workEventElement.Add(companyElement);
            }

            //add logger details (aka worker)
            XElement xPerson = new XElement(pl + "VerksamPerson");
            xPerson.Add(new XElement(pl + "Namn", userName));
            xPerson.Add(new XElement(pl + "Identitetsnummer", userIdentity));
            workEventElement.Add(xPerson);

            //add shift start / end times
            XElement shiftElement = new XElement(pl + "Arbetspass");
            // Arbetspass is always written, even when both shift times are empty.
            if (startDateTime.Length > 0)
            {
                shiftElement.Add(new XElement(pl + "Starttidpunkt",
                                               startDateTime.Substring(0, 4) + "-" +
                                               startDateTime.Substring(4, 2) + "-" +
                                               startDateTime.Substring(6, 2) + "T" +
                                               startDateTime.Substring(8, 2) + ":" +
                                               startDateTime.Substring(10, 2) + ":" +
                                               startDateTime.Substring(12, 2)));
            }
            if (endDateTime.Length > 0)
            {
                shiftElement.Add(new XElement(pl + "Sluttidpunkt",
                                               endDateTime.Substring(0, 4) + "-" +
                                               endDateTime.Substring(4, 2) + "-" +
                                               endDateTime.Substring(6, 2) + "T" +
                                               endDateTime.Substring(8, 2) + ":" +
                                               endDateTime.Substring(10, 2) + ":" +
                                               endDateTime.Substring(12, 2)));
            }
            // Elements are added in a fixed order: Rattelse, company, person, shift, comment.
            workEventElement.Add(shiftElement);

            //add comment
            if (commentValue.Length > 0)
            {
                workEventElement.Add(new XElement(pl + "Kommentar", commentValue));
            }

            //add to logg events
            workEventLoggsElement.Add(workEventElement);
        }

        /// <summary>
        /// Save the created export to a file and return the full path of the saved file.
        /// The final file name along with path is returned to caller.
        /// File name: "EPL_{workplaceIdentity}_{YYYY-MM-DD}_{HHmmss}.xml" using the date passed to <see cref="CreateExportDocSKV"/> and the specified targetPath.
        /// </summary>
        /// <param name="filePath">Target directory path (e.g. C:\\Users\\me\\Desktop\\My Documents\\...).</param>
        /// <returns>Returns the full path of the savd file, including name and all.</returns>
        public string SaveExportDocSKV(string filePath)
        {
            //if no path specified, throw error, file path should always be available
            if (filePath.Length < 1)
            {
                throw new Exception("File path error");
            }

            //Build file name with path
            string fileName = string.Format("EPL_{0}_{1}-{2}-{3}_{4}{5}{6}", this.workPlaceIdentity, this.exportDateTime.Substring(0, 4), this.exportDateTime.Substring(4, 2), this.exportDateTime.Substring(6, 2), this.exportDateTime.Substring(8, 2), this.exportDateTime.Substring(10, 2), this.exportDateTime.Substring(12, 2));
            fileName = System.IO.Path.Combine(filePath, fileName);
            fileName += ".xml";

            //save xml
            this.exportXmlDocument.Save(fileName);

            return fileName;
        }

        /// <summary>Removes dashes from identity strings (to preserve previous behavior).</summary>
        private string TrimIdentity(string identity)
        {
            return identity.Replace("-", "");
        }
    }
}
