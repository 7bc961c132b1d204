/*
 * A small draggable window whose ShowOrders control opens the shared MainWindow when clicked.
 * SetAlertState sizes and places the window along the bottom edge of the primary screen.
 * ButtonFlashing switches the control to yellow on black when new ready items arrive, and a click
 * restores black and white. The MainWindow it opens is read from ReadyItemsScreenPlugin.dialog
 * when the window is constructed, so the plugin must create that window first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using BeOpen.Front.UI;
using Resto.Front.Api.Data.Kitchen;
using Resto.Front.Api.Data.Orders;

namespace ReadyItemsScreen
{
    /// <summary>
    /// Interaction logic for Button.xaml
    /// </summary>
    public partial class Button : Window
    {
        /// <summary>
        /// Copied from ReadyItemsScreenPlugin.dialog in the constructor and not refreshed
        /// afterwards.
        /// </summary>
        public static MainWindow dialog { get; set; }
        /// <summary>
        /// Both sizes come from the primary screen, not from this window.
        /// </summary>
        private double WindowHeight
        {
            get
            {
                return SystemParameters.PrimaryScreenHeight;
            }
        }
        private double WindowWidth
        {
            get
            {
                return SystemParameters.PrimaryScreenWidth;
            }
        }
        /// <summary>
        /// Any exception is logged and swallowed, so the window can exist without its components or
        /// its dialog reference.
        /// </summary>
        public Button()
        {
            try
            {
                PluginContext.Log.Info("Высота окна:" + WindowHeight.ToString() + " Ширина окна:" + WindowWidth.ToString());
                this.InitializeComponent();
                dialog = ReadyItemsScreenPlugin.dialog;



            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Worked example on a 1920x1080 screen: Left = 1920 / 6.25 = 307.2, Height = 1080 / 11.5 ≈
        /// 93.9, and Top = 1080 - 93.9 ≈ 986.1. The window's bottom therefore sits on the screen's
        /// bottom edge.
        /// </summary>
        public void SetAlertState()
        {
            ShowOrders.Background = Brushes.Black;
            ShowOrders.Foreground = Brushes.White;
            Left = WindowWidth / 6.25;
            Height = WindowHeight / 11.5;
            Top = WindowHeight - Height;
            ShowOrders.Foreground = Brushes.White;
            ShowOrders.Height = WindowHeight / 11.5;
            ShowOrders.Width = 160;

        }
        /// <summary>
        /// Opens the list and clears the yellow highlight set by ButtonFlashing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            UiDispatcher.DispatcherCallback(() =>
            {
                dialog.Show();
                ShowOrders.Background = Brushes.Black;
                ShowOrders.Foreground = Brushes.White;
            });
        }
        private void Hide()
        {
            UiDispatcher.DispatcherCallback(() =>
            {
                dialog.Visibility = System.Windows.Visibility.Hidden;
            });
        }
        private void Show()
        {
            UiDispatcher.DispatcherCallback(() =>
            {
                dialog.Visibility = System.Windows.Visibility.Visible;
            });
        }
        /// <summary>
        /// Called from MainWindow.CollectionChanged whenever the list grows. The highlight stays
        /// until the next click.
        /// </summary>
        public void ButtonFlashing()
        {
            ShowOrders.Background = Brushes.Yellow;
            ShowOrders.Foreground = Brushes.Black;
        }

        /// <summary>
        /// Lets the user drag the borderless-style window by pressing the left mouse button
        /// anywhere on it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
