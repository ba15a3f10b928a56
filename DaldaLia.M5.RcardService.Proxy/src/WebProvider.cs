/*
 * Wraps each remote service operation in a typed method. Every method builds a fresh request
 * holding only its own arguments, each boxed in a DataClass under a string key. It sends the
 * request through the injected proxy and casts the reply's Data to the method's return type, so
 * callers never handle DefaultRequest or DefaultResponse directly. Apart from the proxy, the class
 * keeps no state between calls, and no call depends on an earlier one. The key strings and the
 * expected Data type for each operation are fixed in this code, so both must match what the
 * service reads and returns.
 */
using Newtonsoft.Json;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardService.Messages;
using System.Collections.Generic;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Thin client over the service proxy. Every call follows the same order: put the arguments in
    /// a DefaultRequest, pass it through PrepareRequest, send the prepared request to the proxy's
    /// Instance, run VerifyResponse against that same prepared request, and
    /// only then read response.Data. Reading Data before verification would skip the one check this
    /// class applies to a reply.
    /// </summary>
    public class WebProvider : DaldaLia.M5.RcardService.Proxy.IWebProvider
    {
        /// <summary>
        /// Set once in the constructor and never reassigned. The constructor does not check for
        /// null, so a null proxy only fails when a method first dereferences it here.
        /// </summary>
        private readonly IProxy _serviceProxy;

        /// <summary>
        /// The proxy is stored as given and used by every call. Its Instance is an IRcardService,
        /// which includes both IElsWebAdminService and IGeneralService, so no cast is needed.
        /// </summary>
        public WebProvider(IProxy serviceProxy)
        {
            _serviceProxy = serviceProxy;
        }

        /// <summary>
        /// Omitting page and pageSize sends page 0 and pagesize 1000. For example,
        /// ElsWebAdmin_SearchCard(filter) sends the three keys sqlinject=filter, page=0 and
        /// pagesize=1000.
        /// </summary>
        public QueryObject ElsWebAdmin_SearchCard(string sqlInject, int page = 0, int pageSize = 1000)
        {
            DefaultRequest request = new DefaultRequest();
            // A null argument becomes an empty string, so the sqlinject entry always carries a
            // string value. No other string parameter in this class is coalesced this way; the
            // others pass null through as-is.
            request.Parameters.Add("sqlinject", new DataClass { Data = sqlInject ?? "" });
            request.Parameters.Add("page", new DataClass { Data = page });
            request.Parameters.Add("pagesize", new DataClass { Data = pageSize });

            // The request returned by PrepareRequest is the one sent and verified, not the local
            // request. The proxy may return a different object, and VerifyResponse is given
            // exactly what went over the wire.
            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ElsWebAdmin_SearchCard(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            // A reference-type cast: null Data returns null to the caller, while Data of any other
            // type throws InvalidCastException.
            return (QueryObject)response.Data;
        }
        /// <summary>
        /// Sends the same three keys, with the same null handling and defaults, as
        /// ElsWebAdmin_SearchCard; only the service operation invoked differs.
        /// </summary>
        public QueryObject ElsWebAdmin_SearchMessageUnit(string sqlInject, int page = 0, int pageSize = 1000)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("sqlinject", new DataClass { Data = sqlInject ?? "" });
            request.Parameters.Add("page", new DataClass { Data = page });
            request.Parameters.Add("pagesize", new DataClass { Data = pageSize });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ElsWebAdmin_SearchMessageUnit(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (QueryObject)response.Data;
        }
        /// <summary>
        /// Unboxing to int requires Data to be a boxed int exactly. A boxed long or double throws
        /// InvalidCastException, and null Data throws NullReferenceException. Every int-returning
        /// method below shares this rule.
        /// </summary>
        public int AddExtraBooking(int userId)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("userid", new DataClass { Data = userId });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.AddExtraBooking(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// startTime is sent as the caller's string, unparsed. Its format is whatever the service
        /// accepts, since nothing here converts it.
        /// </summary>
        public int CampingCheckIn(int fkUser, string startTime)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("fkuser", new DataClass { Data = fkUser });
            request.Parameters.Add("starttime", new DataClass { Data = startTime });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingCheckIn(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Sends the same two keys as CampingCheckOut; the two differ only in the operation called
        /// on the service.
        /// </summary>
        public int CampingCalculate(int pkPeriod, string endTime)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });
            request.Parameters.Add("endtime", new DataClass { Data = endTime });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingCalculate(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        public int CampingCheckOut(int pkPeriod, string endTime)
        {
            DefaultRequest request = new DefaultRequest();
            
            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });
            request.Parameters.Add("endtime", new DataClass { Data = endTime });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingCheckOut(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Sends only pkperiod. CampingDelete builds an identical request and differs only in the
        /// operation invoked.
        /// </summary>
        public int CampingClear(int pkPeriod)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingClear(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        public int CampingDelete(int pkPeriod)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("pkperiod", new DataClass { Data = pkPeriod });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingDelete(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Builds the same four-key request as CampingCreateTransaction. sum travels as a boxed
        /// double, so the service receives it without rounding here.
        /// </summary>
        public int CampingLoadBalance(int fkUser, string time, string text, double sum)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("fkuser", new DataClass { Data = fkUser });
            request.Parameters.Add("time", new DataClass { Data = time });
            request.Parameters.Add("text", new DataClass { Data = text });
            request.Parameters.Add("sum", new DataClass { Data = sum });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingLoadBalance(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        public int CampingCreateTransaction(int fkUser, string time, string text, double sum)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("fkuser", new DataClass { Data = fkUser });
            request.Parameters.Add("time", new DataClass { Data = time });
            request.Parameters.Add("text", new DataClass { Data = text });
            request.Parameters.Add("sum", new DataClass { Data = sum });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CampingCreateTransaction(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// units is a single string passed through unchanged; any list structure inside it is
        /// interpreted by the service, not split here.
        /// </summary>
        public int SendPreBookings(string units)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("units", new DataClass { Data = units });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.SendPreBookings(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Returns null when Data is null. Data of a non-string type throws InvalidCastException.
        /// </summary>
        public string GetUnitStatesToString(int unit)
        {
            DefaultRequest request = new DefaultRequest();
            
            request.Parameters.Add("unit", new DataClass { Data = unit });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.GetUnitStatesToString(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (string)response.Data;
        }
        /// <summary>
        /// Takes no arguments but still goes through PrepareRequest, so whatever the proxy adds to
        /// a request is also sent for this call.
        /// </summary>
        public string GetFENVATIAAccessLicUnits()
        {
            DefaultRequest request = new DefaultRequest();

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.GetFENVATIAAccessLicUnits(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (string)response.Data;
        }

        /// <summary>
        /// The response is verified and then discarded. The only outcomes visible to the caller are
        /// the service call itself and whatever VerifyResponse does.
        /// </summary>
        public void SubscribeToAsyncEvents()
        {
            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(new DefaultRequest());
            DefaultResponse response = _serviceProxy.Instance.SubscribeToAsyncEvents(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

        }

        /// <summary>
        /// Mirrors SubscribeToAsyncEvents with an empty prepared request; nothing is returned.
        /// </summary>
        public void UnsubscribeToAsyncEvents()
        {
            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(new DefaultRequest());
            DefaultResponse response = _serviceProxy.Instance.UnsubscribeToAsyncEvents(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);
        }

        /// <summary>
        /// Data is expected as JSON text, not an object graph. "[]" yields an empty list and the
        /// JSON literal null yields a null list. Data that is not a string fails at the cast before
        /// any parsing.
        /// </summary>
        public List<AsyncServerEvent> GetAsyncEvents()
        {
            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(new DefaultRequest());
            DefaultResponse response = _serviceProxy.Instance.GetAsyncEvents(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);
            return JsonConvert.DeserializeObject<List<AsyncServerEvent>>((string)response.Data);
        }

        /// <summary>
        /// All three values are sent exactly as given; any encryption implied by cryptData must
        /// already be applied by the caller, since nothing here transforms it.
        /// </summary>
        public int ChangeWebUserPassword(string webUser, string secType, string cryptData)
        {
            DefaultRequest request = new DefaultRequest();
            
            request.Parameters.Add("webuser", new DataClass { Data = webUser });
            request.Parameters.Add("sectype", new DataClass { Data = secType });
            request.Parameters.Add("cryptdata", new DataClass { Data = cryptData });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ChangeWebUserPassword(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// These keys use mixed case (PkCard, PinOld, PinNew), unlike the lowercase keys elsewhere.
        /// Keep the exact spelling when editing, because the string itself is what the service
        /// receives.
        /// </summary>
        public int ChangeCardPin(int PkCard, string PinOld, string PinNew)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("PkCard", new DataClass { Data = PkCard });
            request.Parameters.Add("PinOld", new DataClass { Data = PinOld });
            request.Parameters.Add("PinNew", new DataClass { Data = PinNew });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ChangeCardPin(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Sends the single key PinCode with the caller's value unchanged and returns the service's
        /// int result.
        /// </summary>
        public int CheckPinPolicy(string PinCode)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("PinCode", new DataClass { Data = PinCode });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.CheckPinPolicy(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// length is not range-checked here, so zero or negative values reach the service
        /// unchanged. The token text comes back as Data.
        /// </summary>
        public string GenerateRandomToken(int length)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("length", new DataClass { Data = length });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.GenerateRandomToken(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (string)response.Data;
        }
        /// <summary>
        /// apikey is forwarded as-is. The int result is returned without interpretation, so its
        /// meaning is defined by the service.
        /// </summary>
        public int ValidateApiSecret(string apikey)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("apikey", new DataClass { Data = apikey });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ValidateApiSecret(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Returns the service's int rather than a bool; any mapping to true or false is left to
        /// callers.
        /// </summary>
        public int IsELSActive()
        {
            DefaultRequest request = new DefaultRequest();

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.IsELSActive(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// action is an opaque int passed straight through; this method assigns no meaning to
        /// particular values.
        /// </summary>
        public int ChangeOfflineUnitVersion(int pkOfflineUnit, int action)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("pkofflineunit", new DataClass { Data = pkOfflineUnit });
            request.Parameters.Add("action", new DataClass { Data = action });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ChangeOfflineUnitVersion(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Despite the parameter name, this is one string sent under the lowercase key pkcardlist,
        /// not a collection.
        /// </summary>
        public int BlockCardsIncrementsOfflineUnitVersion(string PkCardList)
        {
            DefaultRequest request = new DefaultRequest();

            request.Parameters.Add("pkcardlist", new DataClass { Data = PkCardList });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.BlockCardsIncrementsOfflineUnitVersion(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }
        /// <summary>
        /// Same empty-argument pattern as IsELSActive; the readiness value comes back as an int
        /// unboxed from Data.
        /// </summary>
        public int IsConnectionCallbackReady()
        {
            DefaultRequest request = new DefaultRequest();

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.IsConnectionCallbackReady(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);

            return (int)response.Data;
        }

        /// <summary>
        /// Keys here are camelCase (startId, startDate). The method returns nothing, so the caller
        /// sees only the call and whatever VerifyResponse does.
        /// </summary>
        public void ResendEventFromDatabase(int startId, string startDate, int count)
        {
            DefaultRequest request = new DefaultRequest();
            request.Parameters.Add("startId", new DataClass { Data = startId });
            request.Parameters.Add("startDate", new DataClass { Data = startDate });
            request.Parameters.Add("count", new DataClass { Data = count });

            DefaultRequest preparedRequest = _serviceProxy.PrepareRequest(request);
            DefaultResponse response = _serviceProxy.Instance.ResendEventFromDatabase(preparedRequest);
            _serviceProxy.VerifyResponse(response, preparedRequest);
        }
    }
}
