using System;
using System.Runtime.InteropServices;

namespace DaldaLia.M5.UtilsLib
{
	/// <summary>
	/// Interface definition for the SKV-EPL XML Writer
	/// </summary>
	[Guid("73174F9A-B5BD-4522-B5BA-DB0BD1754AE8")]
	public interface ISKVEPLXMLExportManagedInterface 
	{
		/// <summary>
		/// Create an empty document with all open root elements. Must be done first before doing anything else
		/// </summary>
		/// <param name="currentDateTime">Current Date</param>
		/// <param name="versionSoftware">Program Version</param>
		void CreateExportDocSKV(string currentDateTime, string versionSoftware);

		/// <summary>
		/// Adding some optional filter if dates are not available
		/// Either of the two can me emptyString
		/// </summary>
		/// <param name="startDateTime">Start Date</param>
		/// <param name="endDateTime">End Date</param>
		void AddExportFilterPeriodSKV(string startDateTime, string endDateTime);

		/// <summary>
		/// Add optional filter if a user filter is set
		/// </summary>
		void AddExportFilterUserSKV(string userName, string userIdentity);

		/// <summary>
		/// Add optional filter if a company filter is set
		/// </summary>
		/// <param name="companyName">name of the company</param>
		/// <param name="companyIdentity">org id of the coampany</param>
		void AddExportFilterCompanySKV(string companyName, string companyIdentity);

		/// <summary>
		/// Create work place element and add required fields. Must be done before adding workplace events.
		/// </summary>
		/// <param name="workPlaceIdentity">Work place identity, also used as root for logs</param>
		/// <param name="workDeveloper">Construction developer</param>
		/// <param name="workDeveloperIdentity">Organisation no</param>
		void CreateWorkPlaceSKV(string workPlaceIdentity, string workDeveloper, string workDeveloperIdentity);
			
		/// <summary>
		/// Create an event log adjust element in the work place. This is used if an event is to be deleted or replaced.
		/// </summary>
		/// <param name="eventPrimaryKey">Primary key of the event that is affected</param>
		/// <param name="adjustType">0=Delete(makulerar), 1=Replace(Ersätter)</param>
		/// <param name="adminName">User name of the administrator making the correction</param>
		/// <param name="adminIdentity">User identity number, eg personnummer.</param>

		void SetAdjustmentSKV(int eventPrimaryKey, int adjustType, string adminName, string adminIdentity);
			
		/// <summary>
		/// Add a work event log. Events are adding to the work place.
		/// </summary>
		/// <param name="eventPrimaryKey">Work event log primary key</param>
		/// <param name="loggDateTime">Date to be used as loggtidpunkt</param>
		/// <param name="userName">User, aka worker</param>
		/// <param name="userIdentity">User identity, e g personnummer</param>
		/// <param name="startDateTime">Optional start of shift, if already known when loggning</param>
		/// <param name="endDateTime">Optional end of shift, if known when logging</param>
		/// <param name="commentValue">Optional comment</param>
		/// <param name="companyName">Optional company name, ignored if empty</param>
		/// <param name="companyIdentity">Optional company identity (e g org-no), ignored if empty</param>
		void AddEventSKV(int eventPrimaryKey, 
			                 string loggDateTime, 
			                 string userName,
			                 string userIdentity, 
			                 string startDateTime,
			                 string endDateTime, 
			                 string commentValue, 
			                 string companyName, 
			                 string companyIdentity);

		/// <summary>
		/// Save the XML to a file and return the complete name to the caller.
		/// Name of the file is generated, both filename and path is returned.
		/// </summary>
		/// <param name="filePath">Export path, eg C:\Documents And Settings\...\Skrivbord\My Documents\...</param>
		/// <returns></returns>
		string SaveExportDocSKV(string filePath);
	}
}
