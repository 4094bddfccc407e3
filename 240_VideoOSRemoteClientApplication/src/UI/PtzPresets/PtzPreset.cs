/*
 * Defines the row item for the preset list as a DependencyObject with five registered properties:
 * Id, Name, IsLocked, Position and IsSelected. Because these are dependency properties, bindings
 * refresh when code sets them. PtzPresetIds holds the Id that the list treats as the home preset,
 * which it excludes from renaming, deleting and moving.
 */
using System;
using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	public static class PtzPresetIds
	{
		public static readonly Guid HomePtzPresetId = new Guid("CCF7302E-8959-41BF-BABC-46A656DA7E6F");
	}

	/// <summary>
	/// A class that implements DepndencyObjekt. Is self updating view to the list view.
	/// </summary>
	public class PtzPreset : DependencyObject
	{
		/// <summary>
		/// Only IsLocked registers an explicit default. The other properties start at their type
		/// defaults: Guid.Empty, null, 0 and false. A default Id therefore looks like an unsaved
		/// new preset to PresetsList.
		/// </summary>
		public static readonly DependencyProperty IdProperty =
			DependencyProperty.Register("Id", typeof(Guid), typeof(PtzPreset));
		public Guid Id
		{
			get { return (Guid)GetValue(IdProperty); }
			set { SetValue(IdProperty, value); }
		}

		public static readonly DependencyProperty NameProperty =
			DependencyProperty.Register("Name", typeof(string), typeof(PtzPreset));
		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		public static readonly DependencyProperty IsLockedProperty =
			DependencyProperty.Register("IsLocked", typeof(bool), typeof(PtzPreset), new UIPropertyMetadata(false));
		public bool IsLocked
		{
			get { return (bool)GetValue(IsLockedProperty); }
			set { SetValue(IsLockedProperty, value); }
		}

		public static readonly DependencyProperty PositionProperty =
			DependencyProperty.Register("Position", typeof(int), typeof(PtzPreset));
		public int Position
		{
			get { return (int)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(PtzPreset));
        public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}
	}
}
