/*
 * A command-line tool that connects to an Rcard service, logs on, runs batched admin-bin work page
 * by page, and then cleans up, logs off and disconnects. The static constructor builds the shared
 * logger and proxy that every method uses. Main calls the steps in a fixed order: Connect, Login,
 * the search-and-update loop, ProcessExtraArgs, CleanDb, LogOff and Disconnect. For the "help"
 * argument, the search loop and CleanDb are skipped. Each outcome is written both to the logger
 * and to the console, and a failure to connect, log on or disconnect ends the process with exit
 * code 1.
 */
using System;
using System.Reflection;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.AdminBinConsole
{
  class AdminBin
  {
    /// <summary>
    /// The handler is registered before the logger and proxy are built, so an exception thrown
    /// while building them is still written to standard error. Logger must be assigned before the
    /// ProxyFactory and Proxy that receive it.
    /// </summary>
    static AdminBin()
    {
      AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
      Logger = new OutputWindowLogger();
      var proxyFactory = new ProxyFactory(Logger);
      // Only the Proxy property of the Provider is kept. The same logger and proxy factory are
      // shared by the inner proxy and the provider.
      RcardAccess = new Provider(new RcardService.Proxy.Proxy(Logger, proxyFactory), Logger, proxyFactory, new ProxyDtoMapper()).Proxy;
    }

    /// <summary>
    /// For a ReflectionTypeLoadException, the outer exception is printed and then each of its
    /// LoaderExceptions, which hold the per-type load failures. Any other exception is printed
    /// once. A non-exception object is reported as null.
    /// </summary>
    private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      var exception = e.ExceptionObject as Exception;
      if (exception != null)
      {
        var classLoadException = exception as ReflectionTypeLoadException;
        if (classLoadException != null)
        {
          var exceptions = classLoadException.LoaderExceptions;
          Console.Error.WriteLine($"Unhandled exception: {classLoadException}");
          foreach (var ex in exceptions)
          {
            Console.Error.WriteLine($"Unhandled exception: {ex}");
          }
          return;
        }
        Console.Error.WriteLine($"Unhandled exception: {exception}");
      }
      else
      {
        Console.Error.WriteLine("Unhandled exception object was null");
      }
    }

    private static readonly IProxy RcardAccess;
    private static readonly ILogger Logger;

    /// <summary>
    /// An error response is only reported and does not end the process, so callers still go on to
    /// Disconnect.
    /// </summary>
    private static void LogOff()
    {
      var response = RcardAccess.Instance.Logoff(RcardAccess.PrepareRequest(new LogoffRequest()));
      if (response.MessageResponse == RcardService.MessageBase.MessageResponseType.Error)
      {
        Logger.Error("Could not logout!");
        Console.WriteLine("Could not logout!\n" + response.Message);
      }
      else
      {
        Logger.Info("Logged out successfully.");
        Console.WriteLine("Logged out successfully.");
      }
    }

    /// <summary>
    /// Language is always sent as 0. On an error response, the connection is dropped and the
    /// process exits with code 1, so no batch work runs without a session.
    /// </summary>
    private static void Login(string username, string password, string systemName)
    {
      var lRequest = new LogonRequest
      {
        Language = 0,
        UserName = username,
        Password = password,
        RcardSystem = new RcardService.DataTransferObjects.RcardSystemTransferObject
        {
          SystemName = systemName
        }
      };
      var response = RcardAccess.Instance.Logon(RcardAccess.PrepareRequest(lRequest));
      if (response.MessageResponse == RcardService.MessageBase.MessageResponseType.Error)
      {
        Logger.Error("Could not login!");
        Console.WriteLine("Could not login!\n" + response.Message);
        RcardAccess.Disconnect();
        Environment.Exit(1);
      }
      Logger.Info("Logged in successfully.");
      Console.WriteLine("Logged in successfully.");
    }

    /// <summary>
    /// An address of the form "A;B" is split into address "A" and server identity "B", with
    /// surrounding whitespace trimmed. Text after a second semicolon is dropped. Without a
    /// semicolon, thumb stays empty. Any exception while connecting exits with code 1.
    /// </summary>
    private static void Connect(string address)
    {
      var thumb = "";
      try
      {
        if (address.IndexOf(";", StringComparison.Ordinal) != -1)
        {
          var temp = address.Split(';');
          address = temp[0].Trim();
          thumb = temp[1].Trim();
        }
        RcardAccess.Connect(address, new NoCallBack(), thumb);
        Logger.Info("Connected to server.");
        Console.WriteLine("Connected to server.");
      }
      catch (Exception)
      {
        Logger.Error("Could not connect with address: " + address + " (Server identity: " + thumb + ")");
        Console.WriteLine("Could not connect with address: " + address + " (Server identity: " + thumb + ")");
        Environment.Exit(1);
      }
    }

    /// <summary>
    /// Always ends the process: with code 1 if disconnecting throws, and otherwise with the given code.
    /// </summary>
    private static void Disconnect(int exitCode = 0)
    {
      // If disconnecting throws, Environment.Exit in the catch ends the process, so the success
      // messages below never run.
      try
      {
        RcardAccess.Disconnect();
      }
      catch (Exception)
      {
        Logger.Error("Could not disconnect!");
        Console.WriteLine("Could not disconnect!");
        Environment.Exit(1);
      }
      Logger.Info("Disconnected successfully.");
      Console.WriteLine("Disconnected successfully.");
      Environment.Exit(exitCode);
    }

    /// <summary>
    /// The match is exact and case-sensitive, so "HELP" or "-help" is treated as a batch argument.
    /// </summary>
    private static bool IsHelpArgument(string extra)
    {
      return (extra.Equals("help"));
    }

    /// <summary>
    /// For "help", the service is asked once for the criteria help text. Otherwise
    /// BatchProcessExtraArgs is called repeatedly with the same request until BatchResult is 0, and
    /// an error response forces the result to 0 to stop the loop.
    /// </summary>
    private static void ProcessExtraArgs(string extra, AdminBinRequest aRequest)
    {
      if (extra.Equals("help"))
      {
        var hResponse = RcardAccess.Instance.GetAdminBinCriterias(aRequest);
        if (hResponse.MessageResponse == RcardService.MessageBase.MessageResponseType.Error)
        {
          Logger.Fatal("Could not display help message!");
          Console.WriteLine("Could not display help message!\n" + hResponse.Message);
        }
        else
        {
          Logger.Info("\n\n" + hResponse.HelpString);
          Console.WriteLine("\n\n" + hResponse.HelpString);
        }
      }
      else
      {
        var result = 0;
        do
        {
          // BatchResult is read before the error check, and an error then overrides it.
          var aResponse = RcardAccess.Instance.BatchProcessExtraArgs(aRequest); result = aResponse.BatchResult;
          var hits = aResponse.BatchHitsResult;
          if (aResponse.MessageResponse == RcardService.MessageBase.MessageResponseType.Error)
          {
            result = 0;
            Logger.Fatal("Could not process extra argument(s)!");
            Console.WriteLine("Could not process extra argument(s)!\n" + aResponse.Message);
          }
          else
          {
            Logger.Info("Batch [action] processed " + hits + " rows...\t[" + DateTime.Now + "]");
            Console.WriteLine("Batch [action] processed " + hits + " rows...\t[" + DateTime.Now + "]");
          }
          // Only a page with zero hits moves the window forward: with a page size of 200, StartRow
          // goes from 1 to 201. After a page with hits, the same start row is requested again.
          if (hits == 0)
            aRequest.StartRow += aRequest.PageSize;
        }
        while (result != 0);
      }
    }

    /// <summary>
    /// A fresh AdminBinRequest is prepared here, so it carries no Args or paging settings from the
    /// batch request. An error is logged but does not stop the shutdown steps.
    /// </summary>
    private static void CleanDb()
    {
      var response = RcardAccess.Instance.CleanAdminBin(RcardAccess.PrepareRequest(new AdminBinRequest()));
      if (response.MessageResponse == RcardService.MessageBase.MessageResponseType.Error)
      {
        Logger.Fatal("Could not clean admin bin!");
        Console.WriteLine("Could not clean admin bin!\n" + response.Message);
      }
      else
      {
        Logger.Info("Cleaned admin bin successfully.");
        Console.WriteLine("Cleaned admin bin successfully.");
      }
    }

    /// <summary>
    /// At least five arguments are needed, and args[4] selects help or batch mode. With four or
    /// fewer, only the usage line is printed and Main returns normally.
    /// </summary>
    private static void Main(string[] args)
    {
      if (args.Length > 4)
      {
        Logger.Info("");
        Console.WriteLine("");
        var address = args[0];
        var system = args[1];
        var user = args[2];
        var pass = args[3];
        var extra = args[4];
        Connect(address);
        Login(user, pass, system);
        Logger.Info("");
        Console.WriteLine("");
        // The full args array, including address, system, user and password, is sent as Args.
        var aRequest = RcardAccess.PrepareRequest(new AdminBinRequest { Args = args });
        // Paging starts at row 1 with 200 rows per page. The same request object is later reused
        // by ProcessExtraArgs, keeping these values.
        aRequest.Paging = true; aRequest.MultiRequest = true; aRequest.StartRow = 1; aRequest.PageSize = 200;
        if (!IsHelpArgument(extra))
        {
          var result = 0;
          Console.WriteLine("Starting batch process..\n");
          Logger.Info("Starting batch process..\n");
          do
          {
            // The loop repeats until the service reports a BatchResult of 0. StartRow is never
            // changed here. On an error, LogOff runs and then Disconnect(1) ends the process, so
            // the loop does not continue.
            var aResponse = RcardAccess.Instance.BatchSearchAndUpdateAdminBin(aRequest); result = aResponse.BatchResult;
            if (aResponse.MessageResponse == RcardService.MessageBase.MessageResponseType.Error)
            {
              result = 0;
              Logger.Fatal("Could not search and update db!");
              Console.WriteLine("Could not search and update db!\n" + aResponse.Message);
              LogOff();
              Disconnect(1);
            }
            else
            {
              Logger.Info("Batch [search] processed " + result + " rows...\t[" + DateTime.Now + "]");
              Console.WriteLine("Batch [search] processed " + result + " rows...\t[" + DateTime.Now + "]");
            }
          }
          while (result != 0);
        }
        ProcessExtraArgs(extra, aRequest);
        Logger.Info("");
        Console.WriteLine("");
        // Cleaning runs only after batch work, never for help.
        if (!IsHelpArgument(extra))
          CleanDb();
        LogOff();
        // Disconnect ends the process with exit code 0 unless disconnecting throws.
        Disconnect();
      }
      else
      {
        Logger.Info("INPUT: <address> <system name> <username> <password> help or <\"-remallusers\", \"-remallcards\", \"-resallcards\", \"-blockallcards\" and/or search criteria(s)>");
        Console.WriteLine("INPUT: <address> <system name> <username> <password> help or <\"-remallusers\", \"-remallcards\", \"-resallcards\", \"-blockallcards\" and/or search criteria(s)>");
      }
    }

    /// <summary>
    /// Every callback method has an empty body, so all server events raised on this connection are
    /// ignored. An instance is passed to RcardAccess.Connect as the callback target.
    /// </summary>
    public class NoCallBack : IRcardServiceCallback
    {
      public void AttendanceEventRaised(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime) { }

      public void ExtraEventRaised(int eventExType, string bstrParam) { }

      public void SystemTimeTick(DateTime systemTime) { }

      public void ServerWorkInfoEventRaised(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo) { }

      public void ServerAscWorkResultEventRaised(int id, int param1, int error, string textInfo) { }

      public void AlarmRaised(int domainId, int unitId, DateTime timestamp, string alarmText, int alarmOptions, int alarmState, int alarmType, int id, int param1, int param2, int param3, string paramEx, string textParam) { }

      public void AlarmAreaRaised(int zoneNumber, int alarmState, int alarmStateParams, int armingError, int depZoneNr, int bAlarmOnOptions) { }

      public void NewEvent(int domainId, int unitId, DateTime timestamp, string message, int id, int evOptions, int eventType, int lPkCameraRelation, int param1, int param2, int param3, string paramEx, string textParam) { }
    }
  }
}
