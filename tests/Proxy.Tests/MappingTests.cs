/*
 * Drives DrawingProvider and Provider through a real Proxy connected to a TestService, checking
 * mapping in both directions. Serve answers GetToken with a token and every other operation with
 * what the test's respond function builds. It also records each request, so the test can inspect
 * what the provider sent. Transfer objects in responses must come back as the matching model
 * types. Models sent in updates, deletes and child queries must go out as the matching transfer
 * objects and request settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DaldaLia.M5.ImageToolkit;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;
using Xunit;

namespace Proxy.Tests
{
    /// <summary>
    /// Requests and responses through the real channel: models go out as their transfer objects and come back as
    /// models of the runtime type; a failed response throws before any data is read.
    /// </summary>
    public class MappingTests
    {
        /// <summary>
        /// Requests in arrival order, added under a lock because the service may call the handler
        /// on more than one thread.
        /// </summary>
        private readonly List<object> _requests = new List<object>();

        private TestService Serve(Func<string, object> respond)
        {
            return new TestService((operation, request) =>
            {
                lock (_requests) _requests.Add(request);
                // A connection first asks for a token, so GetToken is answered here for every
                // test.
                return operation == "GetToken" ? new TokenResponse { AccessToken = "t" } : respond(operation);
            });
        }

        private static IProxy Connect(TestService service)
        {
            var logger = new OutputWindowLogger();
            // The Provider handed to Connect is built on this same proxy and logger, with no proxy
            // factory or mapper given.
            var proxy = new DaldaLia.M5.RcardService.Proxy.Proxy(logger, new ProxyFactory(logger));
            proxy.Connect(service.Address, new Provider(proxy, logger, null, null), null);
            return proxy;
        }

        private static DrawingTransferObject Drawing(byte[] background)
        {
            // The one image byte array serves as both the drawing's background and the door's
            // closed icon, so both decode to the same size.
            var icon = new DrawingItemIconPropertyTransferObject { Icon = new DrawingItemIconTransferObject { Id = 5, Name = "closed", ItemIcon = background } };
            return new DrawingTransferObject
            {
                Id = 12, Name = "Floor 1", ChangedTimeStamp = "stamp-2", BackgroundImage = background,
                Items = new DrawingItemTransferObject[]
                {
                    new DrawingDoorTransferObject { Id = 1, X = 10, ChangedTimeStamp = "door-2", ClosedICon = icon, Unit = new UnitLiteTransferObject { Id = 8, Name = "Main door" } },
                    new DrawingCameraTransferObject { Id = 2, ChangedTimeStamp = "camera-2", Camera = new DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems.CameraTransferObject { URL = "rtsp://cam" } }
                }
            };
        }

        [Fact]
        public void DrawingsMapToModelsOfTheirItemTypesAndBack()
        {
            // A 4 by 3 bitmap, so Width 4 and Height 3 show which dimension each later assertion
            // reads.
            var background = ImageSerializer.ToByteArray(new Bitmap(4, 3));
            // Every operation, the update included, answers with this drawing and RowsAffected 1.
            using (var service = Serve(op => new ItemResponse<DrawingTransferObject> { Item = Drawing(background), RowsAffected = 1 }))
            {
                var drawingProvider = new DrawingProvider(Connect(service), new OutputWindowLogger());

                var drawing = drawingProvider.GetDrawing(12);
                // The background bytes are kept as they came and also decoded into an image 4
                // pixels wide.
                Assert.Equal(new object[] { 12, "Floor 1", 4, background.Length }, new object[] { drawing.Id, drawing.Name, drawing.BackgroundImage.Width, drawing.BackgroundImageBytes.Length });
                var door = Assert.IsType<DrawingDoorModel>(drawing.Items[0]);
                Assert.Equal(new object[] { 10, "Main door", "closed", 3 }, new object[] { door.X, door.Unit.Name, door.ClosedIcon.Icon.Name, door.ClosedIcon.Icon.ItemIcon.Height });
                Assert.Equal("rtsp://cam", Assert.IsType<DrawingCameraModel>(drawing.Items[1]).Camera.URL);

                // The stamps are made stale before the update; afterwards the test expects the
                // ones from the response back on the models.
                drawing.ChangedTimeStamp = door.ChangedTimeStamp = "old";
                // 1 is the RowsAffected the response carries.
                Assert.Equal(1, drawingProvider.Update(drawing));
                var sent = _requests.OfType<DrawingRequest>().Last();
                Assert.Equal(RequestAction.Update, sent.Action);
                // The model's ClosedIcon goes out as the transfer object's ClosedICon, with its
                // icon name kept.
                Assert.Equal("closed", Assert.IsType<DrawingDoorTransferObject>(sent.DrawingToSet.Items[0]).ClosedICon.Icon.Name);
                // The background goes out non-empty when it came in non-empty.
                Assert.Equal(background.Length > 0, sent.DrawingToSet.BackgroundImage.Length > 0);
                Assert.Equal(new[] { "stamp-2", "door-2" }, new[] { drawing.ChangedTimeStamp, door.ChangedTimeStamp });
            }
        }

        [Fact]
        public void ChildrenComeBackAsTheModelsOfTheirRuntimeTypes()
        {
            // The two children are of different transfer types, so each must be mapped by its own
            // runtime type, not by one common type.
            using (var service = Serve(op => new ChildrenResponse
            {
                Children = new TransferObject[] { new DomainTransferObject { Id = 1, Name = "Domain" }, new AlarmAreaTransferObject { Id = 2, UnitLite = new UnitLiteTransferObject { Position = "Hall" } } }
            }))
            {
                var logger = new OutputWindowLogger();
                var provider = new Provider(Connect(service), logger, null, null);
                var children = provider.GetChildren(new DomainModel { Id = 1 }, ChildRelationObjectTypes.AlarmArea).ToList();

                Assert.Equal("Domain", Assert.IsType<DomainModel>(children[0]).Name);
                Assert.Equal("Hall", Assert.IsType<AlarmAreaModel>(children[1]).UnitLite.Position);
                var sent = _requests.OfType<ChildrenRequest>().Single();
                // The parent model goes out as a DomainTransferObject, and the query types pass
                // through unchanged.
                Assert.Equal(1, Assert.IsType<DomainTransferObject>(sent.ParentObject).Id);
                Assert.Equal(ChildRelationObjectTypes.AlarmArea, sent.QueryTypes);
            }
        }

        [Fact]
        public void DeletingADrawingToUnitMapAsksForThatOneRelation()
        {
            using (var service = Serve(op => new DrawingUnitRelationResponse()))
            {
                new DrawingProvider(Connect(service), new OutputWindowLogger()).DeleteDrawingToUnitMap(new DrawingUnitRelationModel { DrawingId = 3, UnitId = 4 });

                var sent = _requests.OfType<DrawingUnitRelationRequest>().Single();
                Assert.Equal(RequestAction.Delete, sent.Action);
                // Deleting one map asks for a single relation, identified by the model's unit id.
                Assert.Equal(DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.Single, sent.RequestType);
                Assert.Equal(4, sent.DrawingUnitRelationObjectToSet.UnitId);
            }
        }

        [Fact]
        public void AFailedResponseThrowsItsMessage()
        {
            using (var service = Serve(op => new ItemResponse<DrawingTransferObject> { MessageResponse = MessageResponseType.Error, Message = "Drawing is locked" }))
            {
                var drawingProvider = new DrawingProvider(Connect(service), new OutputWindowLogger());
                // The Message of the error response becomes the message of the thrown
                // ApplicationException.
                Assert.Equal("Drawing is locked", Assert.Throws<ApplicationException>(() => drawingProvider.GetDrawing(1)).Message);
            }
        }
    }
}
