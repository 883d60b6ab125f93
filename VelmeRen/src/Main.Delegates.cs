using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.IO.IsolatedStorage;
using System.Media;
using System.Net;
using System.Net.Cache;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Windows.Controls;
namespace VelmeRen
{
	/// <summary>
	/// Interaction logic for Main.xaml
	/// </summary>
	public partial class Main : Window, System.Windows.Markup.IComponentConnector
	{
		#region InnerClasses
		/// <summary>
		/// Only code inside Main can use this enum. The values are pinned explicitly, so reordering
		/// the members keeps each stage's integer. Any int from 0 to 4 casts to a named stage, and
		/// a value outside that range casts without error to an unnamed one.
		/// </summary>
		private enum HistoryDetails
		{
			Contravention = 0,
			PrecautionarySuspension = 1,
			Suspension = 2,
			Repudiation = 3,
			Termination = 4
		}
		#endregion
	}
	#region Delegates
	/// <summary>
	///     Method that changes the visual state of the ProgressBar
	/// </summary>
	public delegate void AssignDelegate();
	/// <summary>
	///   Assign an integer value to a specific element in the list
	/// </summary>
	/// <param name="Integer"></param>
	public delegate void AssignToListElementInteger(ulong Integer);
	/// <summary>
	/// Update the progress of the Downloading process
	/// </summary>
	/// <param name="e">DownloadProgress changed event, contains percentages</param>
	public delegate void ChangeDownloadProgress(System.Net.DownloadProgressChangedEventArgs e);
	/// <summary>
	/// Update the progress of the saving process
	/// </summary>
	/// <param name="Progress">The progress value</param>
	public delegate void ChangeSaveProgress(double Progress);
	/// <summary>
	/// Change any text
	/// </summary>
	/// <param name="Text">The new text</param>
	public delegate void ChangeText(string Text);
	/// <summary>
	/// Update the progress of the Uploading process
	/// </summary>
	/// <param name="e">UploadProgress changed event, contains percentages</param>
	public delegate void ChangeUploadProgress(System.Net.UploadProgressChangedEventArgs e);
	/// <summary>
	///   Enable or Disable any object
	/// </summary>
	/// <param name="Enable">Enable = true, Disable = false</param>
	public delegate void EnableElement(bool Enable);
	/// <summary>
	/// This delegate is to change visually how the program looks
	/// </summary>
	/// <param name="Description">Description that will be shown to the user</param>
	public delegate void SaveWindowDelegate(string Description, bool ProgressBar = false);
	/// <summary>
	/// These values are implicit, so small is 0, medium is 1 and large is 2. Inserting a member
	/// shifts every value after it.
	/// </summary>
	public enum SizePie
	{
		small,
		medium,
		large
	}
	/// <summary>
	/// Update the Balance Notification
	/// </summary>
	public delegate void UpdateNotofications();
    /// <summary>
    /// This has the same signature as ChangeDownloadProgress but is a separate delegate type. An
    /// instance of one cannot be assigned to the other without wrapping it.
    /// </summary>
    public delegate void changeprogress(System.Net.DownloadProgressChangedEventArgs e);
    #endregion
}
