/*
 * Part of the service class that answers queries about units, central units, terminal bus units,
 * object relations, video systems and cameras by reading business objects from the data layer and
 * mapping them to transfer objects. Each public query creates a response carrying the request id
 * and runs ValidateRequest with all checks before reading anything. GetUnits through
 * GetReferencingObjects turn any thrown exception into a failure response through
 * CreateFailureResponse. Private helpers build AES-encrypted identification blocks for offline
 * units and check and unpack CRC-protected log dumps. The enums at the end hold validation flags
 * and blob sizes and addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.Unit;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.BusinessLogic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.BusinessObjects.Video;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using System.Linq;
using System.Security;
using System.Security.Principal;
using Microsoft.Win32;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;

namespace DaldaLia.M5.RcardService.Service
{
    public partial class RcardService : IAlarmService, IEventService, IRcardService, IRControlService, IGeneralService,
        IAttendanceService, IDrawingService, IRaSystemService, IUnitService, IVideoSystemService, IOfflineUnitService,
        IAdminBinService, IDatabaseService, IElsWebAdminService, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Builds a 32-byte identification block for a unit and encrypts it with the unit's domain
        /// key. Layout: bytes 0-3 CRC-32, 4-7 a random nonce, 8-9 the unit address, 10-30 a fixed
        /// 21-byte ASCII string, and byte 31 left at zero.
        /// </summary>
        private byte[] CreateIdentificationData(OfflineUnit unit)
        {
            // A new array is all zeros, so the CRC slot at bytes 0-3 and the last byte stay zero
            // until they are written.
            var data = new byte[32];
            var nonce = new byte[4];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                // A fresh nonce on each call makes two blocks for the same unit differ even when
                // the address and key are the same.
                rng.GetBytes(nonce);
            }
            Array.Copy(nonce, 0, data, 4, 4);
            // The address is cut to 16 bits, so an address of 65536 or more keeps only its low two
            // bytes. BitConverter writes it in the machine's byte order.
            Array.Copy(BitConverter.GetBytes((ushort)unit.Address), 0, data, 8, 2);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("b7a3c48d-6664-43c1-bc"), 0, data, 10, 21);
            // The CRC is computed over all 32 bytes while bytes 0-3 are still zero, then stored in
            // them. This is the same zero-then-CRC scheme UnpackLogData checks on incoming blocks.
            Array.Copy(BitConverter.GetBytes(SystemResources.Crc32.CalculateCrc(data)), 0, data, 0, 4);

            // The key comes from GetDomainKey for the unit's domain, and the IV is the shared _iv
            // field, in CBC mode with zero padding.
            return RcoAesEncryption.Encrypt(data, GetDomainKey(unit.DomainId), _iv, System.Security.Cryptography.PaddingMode.Zeros, System.Security.Cryptography.CipherMode.CBC);
        }

        /// <summary>
        /// Builds one 128-byte encrypted Gen2 identification record from 96 random bytes and the
        /// given 16-byte key. On failure it returns a single zero byte instead of a record.
        /// </summary>
        private byte[] CreateIdentificationGen2(byte[] theKey)
        {
            var failure = new byte[1];

            // The 96 bytes are used as four 24-byte records.
            var randomRecords = _rcard5000.GetRandomData(_rcardSystemDao.RaSystemConnection, 96);

            // Any other length makes the method return the one-byte failure array.
            if (randomRecords.Length != 96)
            {
                return failure;
            }

            // Bytes 22-23 of each 24-byte record are overwritten with 500, 501, 502 and 503, at
            // offsets 22, 46, 70 and 94.
            Array.Copy(BitConverter.GetBytes((ushort)500), 0, randomRecords, 22, 2);
            Array.Copy(BitConverter.GetBytes((ushort)501), 0, randomRecords, 22 + 24, 2);
            Array.Copy(BitConverter.GetBytes((ushort)502), 0, randomRecords, 22 + 24 + 24, 2);
            Array.Copy(BitConverter.GetBytes((ushort)503), 0, randomRecords, 22 + 24 + 24 + 24, 2);

            var sha256Managed = new System.Security.Cryptography.SHA256Managed();
            // The hash is taken after those values are written, so it covers them.
            var hash = sha256Managed.ComputeHash(randomRecords);

            if (hash.Length != 32)
            {
                return failure;
            }

            // The output interleaves records and hash slices in four 32-byte groups. Group k holds
            // record k at offset 32k and hash bytes 8k to 8k+7 at offset 32k+24. For example, the
            // last group puts record bytes 72-95 at 96-119 and hash bytes 24-31 at 120-127.
            var data = new byte[128];

            Array.Copy(randomRecords, 0, data, 0, 24);
            Array.Copy(hash, 0, data, 24, 8);

            Array.Copy(randomRecords, 24, data, 24 + 8, 24);
            Array.Copy(hash, 0 + 8, data, 24 + 8 + 24, 8);

            Array.Copy(randomRecords, 24 + 24, data, 24 + 8 + 24 + 8, 24);
            Array.Copy(hash, 16, data, 24 + 8 + 24 + 8 + 24, 8);

            Array.Copy(randomRecords, 24 + 24 + 24, data, 24 + 8 + 24 + 8 + 24 + 8, 24);
            Array.Copy(hash, 24, data, 24 + 8 + 24 + 8 + 24 + 8 + 24, 8);

            // Encrypted with the caller's key and the shared _iv, in CBC mode with zero padding.
            return RcoAesEncryption.Encrypt(data, theKey, _iv, System.Security.Cryptography.PaddingMode.Zeros, System.Security.Cryptography.CipherMode.CBC);
        }


        /// <summary>
        /// Builds the Gen2 identification data for an offline unit: up to ten 128-byte encrypted
        /// records, one per 16-byte key read for the unit. The records are packed into a 1280-byte
        /// array. If the key lookup fails or returns the wrong length, it returns a single zero
        /// byte.
        /// </summary>
        private byte[] CreateIdentificationDataGen2(OfflineUnit offlineUnit)
        {
            var result = 0;
            // The lookup reports its status through the ref result parameter as well as returning
            // the key bytes.
            var keys = _rcard5000.GetOfflineUnitKeys(_rcardSystemDao.RaSystemConnection, offlineUnit.Id, ref result);

            // A nonzero result means the key lookup failed.
            if (result != 0)
            {
                return new byte[1];
            }

            // 160 bytes is ten keys of 16 bytes each.
            if (keys.Length != 160)
            {
                return new byte[1];
            }

            // Slots are preallocated, so a skipped key leaves its 128-byte slot as zeros rather
            // than shortening the output.
            var allData = new byte[10 * 128];

            for (var i = 0; i < 10; i++)
            {
                var theKey = new byte[16];

                var indexRatio = 16;

                // Key i starts at byte 16*i. For example, i = 3 takes key bytes 48-63.
                var index = i * indexRatio;

                var ratio = 128;

                Array.Copy(keys, index, theKey, 0, 16);

                // A key whose first four bytes are all zero is treated as empty and skipped.
                if (theKey[0] != 0 || theKey[1] != 0 || theKey[2] != 0 || theKey[3] != 0)
                {
                    var theData = CreateIdentificationGen2(theKey);

                    // Record i fills bytes 128*i to 128*i+127. For example, key 3 goes to bytes
                    // 384-511.
                    Array.Copy(theData, 0, allData, i * ratio, 128);
                }

            }

            return allData;
        }

        #endregion

        /// <summary>
        /// Checks and unpacks a log dump from a device into one continuous payload array. The dump
        /// starts with a 14-byte header, followed by 32-byte blocks, and the last block may be
        /// shorter. Any CRC or address mismatch throws a plain Exception with a short message.
        /// </summary>
        private static byte[] UnpackLogData(int deviceAddress, byte[] logData)
        {
            var mem = new List<byte>();

            
            // Header bytes 10-13 hold the CRC-32 expected for the whole unpacked payload, checked
            // at the end.
            var wholeCrc = (uint)BitConverter.ToInt32(logData, 10);

            //First log block contains metadata that is used to validate that the rest of the blocks are 
            //from the same unit
            var chunk = new byte[14];
            Array.Copy(logData,0,chunk,0,14);

            // Header bytes 0-3 hold the header's own CRC. It is computed with those bytes zeroed,
            // so they are cleared before recomputing. The check covers bytes 4-13, including the
            // address and the whole-payload CRC.
            var crc1 = (uint)BitConverter.ToInt32(chunk, 0);
            Array.Copy(BitConverter.GetBytes(0), 0, chunk, 0, 4);
            // The header address is read as 32 bits from bytes 8-11 and cut to 16 bits, so only
            // bytes 8-9 take part in the comparison.
            if (SystemResources.Crc32.CalculateCrc(chunk) != crc1)
                throw new Exception("Invalid checksum");

            //Check just the device address of the first block
            if ((ushort)BitConverter.ToInt32(chunk, 8) != deviceAddress)
                throw new Exception("Invalid device address");

            //now cycle through the rest of the log data and check that the device address is
            //matching on all blocks
            for (var i = 14; i < logData.Length; i+=32)
            {
                // The last block may be shorter than 32 bytes. It still needs at least 10 bytes
                // for the address and CRC reads, or ToUInt16 throws and a negative payload length
                // fails the copy.
                var blockSize = Math.Min(32, logData.Length - i);
                // Each block has a CRC-32 in bytes 0-3, the device address in bytes 8-9 and
                // payload from byte 10 on. For example, a 98-byte dump has blocks at 14, 46 and
                // 78, and the last one is 20 bytes long.
                chunk = new byte[blockSize];
                Array.Copy(logData, i, chunk, 0, blockSize);

                //Device address
                if (BitConverter.ToUInt16(chunk, 8) != deviceAddress)
                    throw new Exception("Invalid device address");

                //First 4 bytes is CRC-32, extract CRC and set to 0 before calculating the CRC-32 value.
                var crc = (uint)BitConverter.ToInt32(chunk, 0);
                // The block CRC is computed with its own field zeroed, and it covers the address
                // and payload bytes.
                Array.Copy(BitConverter.GetBytes(0), 0, chunk, 0, 4);
                
                if (SystemResources.Crc32.CalculateCrc(chunk) != crc)
                    throw new Exception("Invalid Crc");

                //extract log block data and add it to the continuous memory
                var logBlockLength = blockSize - 10;
                // A full block gives 22 payload bytes. In the 98-byte example, the payload is 22 +
                // 22 + 10 = 54 bytes.
                var logBlock = new byte[logBlockLength];
                Array.Copy(chunk, 10, logBlock, 0, logBlockLength);
                
                // Payloads are appended in block order, which the whole-payload CRC depends on.
                mem.AddRange(logBlock);
            }


            var memArray = mem.ToArray();
            // The CRC is taken over the joined payloads only, without block headers. It must equal
            // the value stored in header bytes 10-13.
            var globalCrc = SystemResources.Crc32.CalculateCrc(memArray);

            if (wholeCrc != globalCrc)
                throw new Exception("Global Crc mismatch");

            return memArray;
        }

        #region UnitService

        /// <summary>
        /// Returns units selected by RequestType. Single fills Unit and sets IsSingleUnitResponse.
        /// Every other type fills Units with lite transfer objects.
        /// </summary>
        public UnitResponse GetUnits(UnitRequest request)
        {
            var response = new UnitResponse(request.RequestId);

            try
            {
                // When validation fails, ValidateRequest has already written the failure into
                // response, so it is returned as is.
                if (!ValidateRequest(request, response, ValidateProperties.All))
                    return response;

                switch (request.RequestType)
                {
                    case UnitRequestType.Domain:
                        // For Domain, QueryId is read as a domain id. For Single it is a unit id,
                        // for CentralUnitConnection a connection id and for Child a parent unit
                        // id. SupportsDrawing ignores it.
                        var allUnits = _unitDao.GetAllUnitsByDomainId(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.Units = ServiceDtoMapper.ToDataLiteTransferObjects(allUnits);
                        break;
                    case UnitRequestType.All:
                        var allUnitsNoneFiltered = _unitDao.GetAllUnits(_rcardSystemDao.RaSystemConnection);
                        response.Units = ServiceDtoMapper.ToDataLiteTransferObjects(allUnitsNoneFiltered);
                        break;
                    case UnitRequestType.Single:
                        var unit = _unitDao.GetUnitById(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.Unit = ServiceDtoMapper.ToDataTransferObject<UnitTransferObject>(unit);
                        response.IsSingleUnitResponse = true;
                        break;
                    case UnitRequestType.CentralUnitConnection:
                        var byCentralUnitConnection = _unitDao.GetAllUnitsByCentralUnitConnection(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.Units = ServiceDtoMapper.ToDataLiteTransferObjects(byCentralUnitConnection);
                        break;
                    case UnitRequestType.Child:
                        var unitChildren = _unitDao.GetUnitsChild(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.Units = ServiceDtoMapper.ToDataLiteTransferObjects(unitChildren);
                        break;
                    case UnitRequestType.SupportsDrawing:
                        var drawingEnabled = _unitDao.GetUnitsSupportsDrawings(_rcardSystemDao.RaSystemConnection);
                        response.Units = ServiceDtoMapper.ToDataLiteTransferObjects(drawingEnabled);
                        break;
                    // An unknown request type throws here, and the catch below turns it into a
                    // failure response.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return response;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
        }

        /// <summary>
        /// Returns every unit as a full UnitTransferObject in CompleteUnits. The objects are built
        /// field by field from the _rcard5000 result instead of through ServiceDtoMapper, so a new
        /// unit field must be added to this list to be sent.
        /// </summary>
        public UnitResponse GetAllUnits(DefaultRequest request)
        {
            var response = new UnitResponse(request.RequestId);

            try
            {
                if (!ValidateRequest(request, response, ValidateProperties.All))
                    return response;

                response.CompleteUnits = 
                    _rcard5000.GetAllUnits(_rcardSystemDao.RaSystemConnection)
                    .Select(unit => new UnitTransferObject
                    {
                        Address = unit.Address,
                        BusType = unit.BusType,
                        CentralUnitConnectionId = unit.CentralUnitConnectionId,
                        DomainId = unit.DomainId,
                        Id = unit.Id,
                        LastEvent = unit.LastEvent,
                        Name = unit.Name,
                        NumberOfInputs = unit.NumberOfInputs,
                        NumberOfOutputs = unit.NumberOfOutputs,
                        UnitId = unit.UnitId,
                        ParentUnitId = unit.ParentUnitId,
                        Position = unit.Position,
                        State = unit.State,
                        Type = unit.Type,
                        Version = unit.Version
                    })
                    .ToArray();

                 return response;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
        }

        #endregion

        #region CentralUnitService
        
        /// <summary>
        /// Returns central units selected by RequestType. Single fills only CentralUnit, and every
        /// other type fills CentralUnits.
        /// </summary>
        public CentralUnitResponse GetCentralUnits(CentralUnitRequest request)
        {
            var response = new CentralUnitResponse(request.RequestId);

            try
            {
                if (!ValidateRequest(request, response, ValidateProperties.All))
                    return response;

                switch (request.RequestType)
                {
                    case CentralUnitRequest.CentralUnitRequestTypes.Domain:
                        var byDomainId = _centralUnitDao.ReadByDomain(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.CentralUnits = ServiceDtoMapper.ToDataTransferObjects(byDomainId);
                        break;
                    case CentralUnitRequest.CentralUnitRequestTypes.All:
                        var allCentralUnits = _centralUnitDao.Read(_rcardSystemDao.RaSystemConnection);
                        response.CentralUnits = ServiceDtoMapper.ToDataTransferObjects(allCentralUnits);
                        break;
                    case CentralUnitRequest.CentralUnitRequestTypes.Single:
                        var centralUnit = _centralUnitDao.ReadById(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.CentralUnit = ServiceDtoMapper.ToDataTransferObject(centralUnit);
                        break;
                    case CentralUnitRequest.CentralUnitRequestTypes.Parent:
                        var byParentid = _centralUnitDao.ReadByParentId(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.CentralUnits = ServiceDtoMapper.ToDataTransferObjects(byParentid);
                        break;
                    case CentralUnitRequest.CentralUnitRequestTypes.Connection:
                        var byCentralUnitConnection = _centralUnitDao.ReadByCentralUnitConnection(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.CentralUnits = ServiceDtoMapper.ToDataTransferObjects(byCentralUnitConnection);
                        break;
                    // ParentAndConnection passes QueryId and QueryIdTwo to the data layer in that
                    // order.
                    case CentralUnitRequest.CentralUnitRequestTypes.ParentAndConnection:
                        var byCentralUnitConnectionAndParent = _centralUnitDao.ReadByCentralUnitConnectionAndParent(_rcardSystemDao.RaSystemConnection, request.QueryId, request.QueryIdTwo);
                        response.CentralUnits = ServiceDtoMapper.ToDataTransferObjects(byCentralUnitConnectionAndParent);
                        break;
                    // Unknown request types become a failure response through the catch.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return response;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
        }

        #endregion

        #region TerminalBusUnitService

        /// <summary>
        /// Returns terminal bus units. All reads the list filtered by QueryId, and Single reads one
        /// unit by QueryId.
        /// </summary>
        public TerminalBusUnitResponse GetTerminalBusUnits(TerminalBusUnitRequest request)
        {
            var response = new TerminalBusUnitResponse(request.RequestId);

            try
            {
                if (!ValidateRequest(request, response, ValidateProperties.All))
                    return response;

                switch (request.RequestType)
                {
                    case TerminalBusUnitRequest.TerminalBusUnitRequestTypes.All:
                        var byCentralUnitConnectionString = _terminalBusUnitDao.Read(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.TerminalBusUnits = ServiceDtoMapper.ToDataTransferObjects(byCentralUnitConnectionString);
                        break;
                    case TerminalBusUnitRequest.TerminalBusUnitRequestTypes.Single:
                        var terminalBusUnit = _terminalBusUnitDao.ReadById(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.TerminalBusUnit = ServiceDtoMapper.ToDataTransferObject(terminalBusUnit);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return response;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
        }

        #endregion

        #region ObjectRelationService

        /// <summary>
        /// Reports whether an object has children of the requested QueryTypes. The transfer object
        /// is mapped back to a business object, and the relation facade answers the query.
        /// </summary>
        public ChildRelationResponse GetChildRelation(ChildRelationRequest request)
        {
            var response = new ChildRelationResponse(request.RequestId);

            // Validation runs before the try block, so an exception thrown by ValidateRequest is
            // not turned into a failure response.
            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // The checks are separate ifs, not else-ifs. If a transfer object matches more
                // than one type, the last matching assignment wins.
                BusinessObject businessObject = null;
                if (request.TransferObject is DomainTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<Domain>(request.TransferObject);
                if (request.TransferObject is AlarmSystemTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<AlarmSystem>(request.TransferObject);
                if (request.TransferObject is AlarmAreaTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<AlarmArea>(request.TransferObject);
                if (request.TransferObject is CentralUnitConnectionTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<CentralUnitConnection>(request.TransferObject);
                if (request.TransferObject is CentralUnitTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<CentralUnit>(request.TransferObject);
                if (request.TransferObject is UnitLiteTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<UnitLite>(request.TransferObject);
                if (request.TransferObject is AttendanceAreaTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject(request.TransferObject as AttendanceAreaTransferObject);

                // An object of any unlisted type leaves businessObject null, and the response
                // reports no children instead of a failure.
                var hasChildren = false;
                if (businessObject != null)
                {
                    hasChildren = _objectRelationFacade.HasChildren(_rcardSystemDao.RaSystemConnection, businessObject, request.QueryTypes);
                }

                response.ChildRelation = new ChildRelationTransferObject { HasChildren = hasChildren };
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Returns the children of ParentObject of the requested QueryTypes, mapping the parent the
        /// same way as GetChildRelation.
        /// </summary>
        public ChildrenResponse GetChildren(ChildrenRequest request)
        {
            var response = new ChildrenResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                BusinessObject businessObject = null;
                if (request.ParentObject is DomainTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<Domain>(request.ParentObject);
                if (request.ParentObject is AlarmSystemTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<AlarmSystem>(request.ParentObject);
                if (request.ParentObject is AlarmAreaTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<AlarmArea>(request.ParentObject);
                if (request.ParentObject is CentralUnitConnectionTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<CentralUnitConnection>(request.ParentObject);
                if (request.ParentObject is CentralUnitTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<CentralUnit>(request.ParentObject);
                if (request.ParentObject is UnitLiteTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<UnitLite>(request.ParentObject);
                if (request.ParentObject is AttendanceAreaTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject(request.ParentObject as AttendanceAreaTransferObject);

                // For an unlisted parent type, Children is left unset and the response still
                // succeeds.
                if (businessObject != null)
                {
                    var children = _objectRelationFacade.GetChildren(_rcardSystemDao.RaSystemConnection, businessObject, request.QueryTypes);
                    response.Children = ServiceDtoMapper.ToDataTransferObjects(children);
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Returns the objects that reference TargetObject, filtered by QueryTypes.
        /// </summary>
        public ReferencingObjectsResponse GetReferencingObjects(ReferencingObjectsRequest request)
        {
            var response = new ReferencingObjectsResponse(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                BusinessObject businessObject = null;
                // Only drawings are mapped. Any other target leaves ReferencingObjects unset.
                if (request.TargetObject is DrawingTransferObject)
                    businessObject = ServiceDtoMapper.FromDataTransferObject<Drawing>(request.TargetObject);

                if (businessObject != null)
                {
                    var referingObject = _objectRelationFacade.GetReferencingObjects(_rcardSystemDao.RaSystemConnection, businessObject, request.QueryTypes);
                    response.ReferencingObjects = ServiceDtoMapper.ToDataTransferObjects(referingObject);
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }

            return response;
        }

        #endregion

        #region VideoSystemService

        #region VideoSystem

        /// <summary>
        /// Returns one video system or all of them, depending on IsSingleVideoSystemRequest. This
        /// method has no try block, so a data-layer exception reaches the caller instead of
        /// becoming a failure response.
        /// </summary>
        public ItemResponse<VideoSystemTransferObject> GetVideoSystems(VideoSystemRequest request)
        {
            var response = new ItemResponse<VideoSystemTransferObject>(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            if (request.IsSingleVideoSystemRequest)
            {
                _log.Debug("Requesting a single video system with id" + request.VideoSystemId);

                var videoSystem = _videoSystemDao.GetVideoSystem(_rcardSystemDao.RaSystemConnection, request.VideoSystemId);

                // A missing system gives a failure response with localized text from the language
                // service.
                if (videoSystem == null)
                {
                    _log.Debug("No videosystem found");
                    return CreateFailureResponse(response, _languageService.GetText(ErrorMessages.VideoSystmNotFound));
                }

                response.Item = ServiceDtoMapper.ToDataTransferObject(videoSystem);
                // IsSingleItemResponse tells the caller to read Item rather than Items.
                response.IsSingleItemResponse = true;
                _log.Debug("One video system returned");
            }
            else
            {
                _log.Debug("Requesting all videosystems");

                var videoSystems = _videoSystemDao.GetVideoSystems(_rcardSystemDao.RaSystemConnection);
                response.Items = ServiceDtoMapper.ToDataTransferObjects(videoSystems).ToArray();

                _log.Debug(response.Items.Length + " number of video systems returned");
            }

            return response;
        }

        #endregion

        #region Camera

        /// <summary>
        /// Returns one camera by id, or all cameras of the requested video system. As with
        /// GetVideoSystems, exceptions are not caught here.
        /// </summary>
        public ItemResponse<CameraTransferObject> GetCameras(CameraRequest request)
        {
            var response = new ItemResponse<CameraTransferObject>(request.RequestId);

            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            if (request.IsSingleCameraRequest)
            {
                _log.Debug("Requesting a single camera with id " + request.CameraId);

                var camera = _videoSystemDao.GetCamera(_rcardSystemDao.RaSystemConnection, request.CameraId);

                if (camera == null)
                {
                    _log.Debug("No camera found");
                    // A missing camera gives a failure response with localized text.
                    return CreateFailureResponse(response, _languageService.GetText(ErrorMessages.CameraNotFound));
                }
                
                response.Item = ServiceDtoMapper.ToDataTransferObject(camera);
                response.IsSingleItemResponse = true;
                _log.Debug("One camera returned");
            }
            else
            {
                _log.Debug("Requesting all cameras");

                // The request's VideoSystem transfer object is mapped back to a business object to
                // filter the cameras.
                var cameras = _videoSystemDao.GetCameras(_rcardSystemDao.RaSystemConnection, ServiceDtoMapper.FromDataTransferObject(request.VideoSystem));
                response.Items = ServiceDtoMapper.ToDataTransferObjects(cameras).ToArray();
                
                _log.Debug(response.Items.Length + " number of cameras returned");
            }

            return response;
        }

        #endregion

        #endregion
        
        #region Internal Stuff

        /// <summary>
        /// Bit flags that select which parts of a request ValidateRequest checks. All is 0x7, the
        /// combination of all three.
        /// </summary>
        [Flags]
        private enum ValidateProperties
        {
            ApplicationId = 0x1,
            AccessToken = 0x2,
            UserCredentials = 0x4,
            All = ApplicationId | AccessToken | UserCredentials
        }

        private enum TargetMemory
        {
            Flash = 2
        }

        /// <summary>
        /// Blob sizes in bytes: settings take 2048 * 3 = 6144 bytes and events take 2048 * 32 =
        /// 65536 bytes. The values match the non-Gen2 BlobSize.
        /// </summary>
        private enum BlobSizeGen2
        {
            Settings = (2048 * 3),
            Events = (2048 * 32)
        }

        /// <summary>
        /// Same sizes as BlobSizeGen2, used with the non-Gen2 addresses.
        /// </summary>
        private enum BlobSize
        {
            Settings = 2048 * 3,
            Events = 2048 * 32
        }

        /// <summary>
        /// Gen2 blob addresses. The events address is 0x4000 (16384) bytes after settings, which
        /// leaves room for the 6144-byte settings blob.
        /// </summary>
        private enum BlobAddressGen2
        {
            Settings = 0x0801C000,
            Events = 0x08020000
        }

        /// <summary>
        /// Non-Gen2 blob addresses. The events address is 0x1800 (6144) bytes after settings,
        /// exactly the settings blob size.
        /// </summary>
        private enum BlobAddress
        {
            Settings = 0x0802E800,
            Events = 0x08030000
        }

        #endregion
    }
}
