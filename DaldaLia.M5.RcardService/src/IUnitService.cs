/*
 * Declares unit queries for units, central units, terminal bus units, child relations, children
 * and referencing objects, each with its own request type. GetAllUnits uses the generic
 * DefaultRequest but returns the same UnitResponse as GetUnits.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Messages.Unit;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract]
    public interface IUnitService
    {
        [OperationContract]
        UnitResponse GetUnits(UnitRequest request);

        [OperationContract]
        CentralUnitResponse GetCentralUnits(CentralUnitRequest request);

        [OperationContract]
        TerminalBusUnitResponse GetTerminalBusUnits(TerminalBusUnitRequest request);

        [OperationContract]
        ChildRelationResponse GetChildRelation(ChildRelationRequest request);

        [OperationContract]
        ChildrenResponse GetChildren(ChildrenRequest request);

        [OperationContract]
        ReferencingObjectsResponse GetReferencingObjects(ReferencingObjectsRequest request);

        [OperationContract]
        UnitResponse GetAllUnits(DefaultRequest request);
    }
}
