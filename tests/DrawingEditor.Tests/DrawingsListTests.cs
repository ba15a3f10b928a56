using System;
using System.Collections.Generic;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using Moq;
using SystemResources;
using Xunit;

namespace DrawingEditor.Tests
{
    /// <summary>
    /// The drawing list's publish status per unit (DrawingModule). (The list itself holds a WPF window, so it does not load
    /// under Mono.)
    /// </summary>
    public class DrawingsListTests
    {
        private readonly Mock<IDrawingProvider> _drawingProvider = new Mock<IDrawingProvider>();
        private readonly Mock<ILanguageService> _languageService = new Mock<ILanguageService>();

        public DrawingsListTests()
        {
            _languageService.Setup(l => l.GetText(It.IsAny<It.IsAnyType>(), It.IsAny<object[]>()))
                .Returns(new InvocationFunc(call => "text " + Convert.ToInt32(call.Arguments[0])));
        }

        /// <summary>
        /// The service answers with DaldaLia.M5.BusinessLogic's names: Red with no relation, Yellow for one that was never published.
        /// </summary>
        [Fact]
        public void TheStatusTheServiceNamesByColourShowsInTheUnitsCell()
        {
            var relation = new DrawingUnitRelationModel { DrawingId = 1, UnitId = 4097 };
            _drawingProvider.Setup(p => p.GetRelationStatus(null)).Returns(RelationStatus.Red);
            _drawingProvider.Setup(p => p.GetRelationStatus(relation)).Returns(RelationStatus.Yellow);

            var cell = new DrawingUnitRelationViewModel(new Mock<ILogger>().Object, _drawingProvider.Object, new UnitLiteModel { Id = 4097 },
                new DrawingModel { Id = 1 }, new List<DrawingUnitRelationModel>(), new Mock<IWaitCursor>().Object, _languageService.Object);
            Assert.Equal(new[] { "-", "text 59251", "text 59254" }, new[] { cell.StatusText, cell.StatusTextLong, cell.TooltipText });

            cell = new DrawingUnitRelationViewModel(new Mock<ILogger>().Object, _drawingProvider.Object, new UnitLiteModel { Id = 4097 },
                new DrawingModel { Id = 1 }, new List<DrawingUnitRelationModel> { relation }, new Mock<IWaitCursor>().Object, _languageService.Object);
            Assert.Equal(new[] { "!", "text 59252" }, new[] { cell.StatusText, cell.StatusTextLong });
        }
    }
}
