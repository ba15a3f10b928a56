/*
 * Drives EditDrawingViewModel through a helper that mocks both providers and a language service
 * that answers "text " plus the requested id, so error texts can be matched by id. The drawing
 * provider turns a dropped unit into a door item. Tests cover adding, refusing, deleting, the
 * bytes kept when a background image is set, and the access-level popup writing back to its
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.ImageToolkit;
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
    /// The drawing editor's view model (DrawingModule) as the Drawings program runs it. (Saving shows its failure in a WPF
    /// message box, and the camera plug-in's contract names WPF controls, so neither loads under Mono.)
    /// </summary>
    public class DrawingEditorTests
    {
        private readonly Mock<IDrawingProvider> _drawingProvider = new Mock<IDrawingProvider>();
        private readonly Mock<ILanguageService> _languageService = new Mock<ILanguageService>();
        /// <summary>
        /// The editor is bound to this drawing, so its Items show what the editor adds and removes.
        /// </summary>
        private readonly DrawingModel _drawing = new DrawingModel { Name = "Ground floor", ZoomLevel = 100 };

        private EditDrawingViewModel Editor()
        {
            var provider = new Mock<IProvider>();
            // Answers every feature with a permission whose four flags are all true.
            provider.Setup(p => p.GetSecurityPermission(It.IsAny<ApplicationFeature>()))
                .Returns(new SecurityPermission(ApplicationFeature.DrawingsOverview, RaTable.None, true, true, true, true));
            provider.Setup(p => p.GetReferencingObjects(It.IsAny<DrawingModel>(), It.IsAny<ReferencingObjectTypes>())).Returns(new List<BaseModel>());
            _drawingProvider.Setup(p => p.GetDrawings()).Returns(new ObservableCollection<DrawingModel>());
            // Builds a door item around the dropped object with both icons set; the cast means
            // only UnitLiteModel objects can be dropped in these tests.
            _drawingProvider.Setup(p => p.CreateDrawingItem(_drawing, It.IsAny<BaseModel>()))
                .Returns((DrawingModel d, BaseModel o) => new DrawingDoorModel { Unit = (UnitLiteModel)o, OpenedIcon = new DrawingItemIconPropertyModel(), ClosedIcon = new DrawingItemIconPropertyModel() });
            // Only the id is used; for example, id 59115 gives "text 59115".
            _languageService.Setup(l => l.GetText(It.IsAny<int>())).Returns((int id, object[] p) => "text " + id);
            return new EditDrawingViewModel(_drawingProvider.Object, provider.Object, null, null, new Mock<ILogger>().Object,
                new Mock<IWaitCursor>().Object, _languageService.Object) { Drawing = _drawing };
        }

        [Fact]
        public void ADroppedObjectBecomesTheSelectedItemWhereItWasDropped()
        {
            var editor = Editor();

            Assert.True(editor.AddObjectToDrawing(new UnitLiteModel { Id = 4 }, new Point(120.7, 33.2), out var error));

            var item = Assert.IsType<DrawingDoorModel>(_drawing.Items.Single());
            // The drop point 120.7, 33.2 lands at 120, 33, so the fractions are cut off, not
            // rounded (rounding would give 121).
            Assert.Equal(new[] { 120, 33 }, new[] { item.X, item.Y });
            Assert.Same(item, editor.SelectedDrawingItem);
            Assert.Equal("", error);

            editor.DeleteSelectedItemsCommand.Execute();
            Assert.Empty(_drawing.Items);
        }

        [Fact]
        public void NothingIsAddedWithoutAnObjectOrPastThreeHundredItems()
        {
            var editor = Editor();

            Assert.False(editor.AddObjectToDrawing(null, new Point(), out var noObject));
            Assert.Equal("text 59115", noObject);

            // Fills the drawing to 300 items so the next add meets the limit; the count must still
            // be 300 afterwards.
            for (var i = 0; i < 300; i++)
                _drawing.Items.Add(new DrawingItemModel());
            Assert.False(editor.AddObjectToDrawing(new UnitLiteModel(), new Point(), out var full));
            Assert.Equal("text 59114", full);
            Assert.Equal(300, _drawing.Items.Count);
        }

        /// <summary>
        /// The editor draws BackgroundImageBytes, while a new drawing (DrawingsViewModel.NewDrawing) and a chosen
        /// background set BackgroundImage.
        /// </summary>
        [Fact]
        public void TheBackgroundTheEditorDrawsFollowsTheDrawingsImage()
        {
            var changed = new List<string>();
            _drawing.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            using (var image = new System.Drawing.Bitmap(650, 400))
                _drawing.BackgroundImage = image;

            // The bitmap is disposed right after it is assigned, yet the bytes still decode to 650
            // by 400, so the image is turned into bytes at the moment it is set.
            Assert.Contains(nameof(DrawingModel.BackgroundImageBytes), changed);
            using (var background = ImageSerializer.FromByteArray(_drawing.BackgroundImageBytes))
                Assert.Equal(new[] { 650, 400 }, new[] { background.Width, background.Height });
        }

        [Fact]
        public void TheAccessLevelsChosenInThePopupAreWrittenToTheDoorSetting()
        {
            var setting = new BoolWithAccessLevelPropertyModel { AccessLevel = 1 };
            var popup = new DrawingAlarmSystemAccessLevelViewModel(setting, _languageService.Object);

            Assert.Equal(1, popup.AccessLevel);
            // 256 | 4 is 260; the popup keeps the combined bits, and ApplyAccessLevel copies them
            // to the setting.
            popup.AccessLevel = 256 | 4;
            popup.ApplyAccessLevel();

            Assert.Equal(260, setting.AccessLevel);
        }
    }
}
