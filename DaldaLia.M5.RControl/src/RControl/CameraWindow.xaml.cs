/*
 * Shows either a hosted camera control or, through the second constructor, an error panel, and
 * fills the title and error label from the language service once the window has loaded. On close
 * it disposes the hosted control's DataContext.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.DrawingEditorModule;

namespace DaldaLia.M5.RControl
{
	/// <summary>
	/// Interaction logic for CameraWindow.xaml
	/// </summary>
	public partial class CameraWindow
	{

		public CameraModel Camera { get; private set; }

		public CameraWindow(UserControl cameraControl, CameraModel camera)
		{
			// Only this constructor sets an owner window.
			Owner = InteractiveDrawingHelper.FindActiveWindow();
			Camera = camera;
			InitializeComponent();
			CameraContentControl.Content = cameraControl;
		}

		private void CameraWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			InitLanguage();
		}

		private void CameraWindow_Closed(object sender, EventArgs e)
		{
			// The error-panel window has no hosted content, so this cast chain throws there and
			// the catch absorbs it. The same happens when the DataContext is not IDisposable.
			try
			{
				((IDisposable)((UserControl)CameraContentControl.Content).DataContext).Dispose();
			}
			catch
			{
				// ignored; nothing to do
			}
		}

		public List<string> CameraErrors { get; private set; }

		public CameraWindow(List<string> cameraErrors, CameraModel camera)
		{
			Camera = camera;
			CameraErrors = cameraErrors;
			InitializeComponent();
			// Only this constructor makes the errors panel visible.
			ErrorsPanel.Visibility = Visibility.Visible;
		}

		private void InitLanguage()
		{
			Title = RcontrolViewModel.LanguageService.GetText(62111);
			ErrorTextBlock.Text = RcontrolViewModel.LanguageService.GetText(62038);
		}
	}
}
