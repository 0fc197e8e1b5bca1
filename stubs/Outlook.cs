// Stand-in for Outlook's object model: only the members the extension calls. A post keeps its
// properties, and Save() stores their values in Saved, where the host reads them. UserProperties
// and UserProperty are handed out as COM wrappers, so the extension can release them as with Outlook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Outlook
{
	public enum OlUserPropertyType
	{
		olText = 1
	}

	[ComImport, Guid("3C0F1E52-8D4B-4A6E-9B1D-2F6A7C5E0A11"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface UserProperty
	{
		string Name { get; }
		object Value { get; set; }
	}

	[ComImport, Guid("3C0F1E52-8D4B-4A6E-9B1D-2F6A7C5E0A12"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface UserProperties
	{
		IEnumerator GetEnumerator();
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(ComWrapper))]
		UserProperty Add(string Name, OlUserPropertyType Type, bool AddToFolderFields, int DisplayFormat);
	}

	public class PostItem
	{
		private Properties m_properties = new Properties();
		public Dictionary<string, object> Saved = new Dictionary<string, object>();

		public UserProperties UserProperties
		{
			get { return (UserProperties)ComWrapper.Wrap(m_properties, typeof(UserProperties)); }
		}

		public void Save()
		{
			foreach (Property property in m_properties.m_list)
				Saved[property.Name] = property.Value;
		}
	}

	[ComVisible(true)]
	public class Property : UserProperty
	{
		public string Name { get; set; }
		public object Value { get; set; }
	}

	[ComVisible(true)]
	public class Properties : UserProperties
	{
		internal List<Property> m_list = new List<Property>();

		public IEnumerator GetEnumerator()
		{
			foreach (Property property in m_list)
				yield return (UserProperty)ComWrapper.Wrap(property, typeof(UserProperty));
		}

		public UserProperty Add(string Name, OlUserPropertyType Type, bool AddToFolderFields, int DisplayFormat)
		{
			Property property = new Property { Name = Name };
			m_list.Add(property);
			return property;
		}
	}

	// Wraps a managed object as a COM object; as a marshaler, keeps what Add returns a wrapper.
	public class ComWrapper : ICustomMarshaler
	{
		[ComImport, Guid("3C0F1E52-8D4B-4A6E-9B1D-2F6A7C5E0A13")]
		private class ComObject
		{
		}

		public static object Wrap(object managed, Type type)
		{
			return Marshal.GetTypedObjectForIUnknown(Marshal.GetComInterfaceForObject(managed, type), typeof(ComObject));
		}

		public static ICustomMarshaler GetInstance(string cookie)
		{
			return new ComWrapper();
		}

		public object MarshalNativeToManaged(IntPtr native)
		{
			return (UserProperty)Marshal.GetTypedObjectForIUnknown(native, typeof(ComObject));
		}

		public IntPtr MarshalManagedToNative(object managed)
		{
			return Marshal.GetComInterfaceForObject(managed, typeof(UserProperty));
		}

		public void CleanUpNativeData(IntPtr native)
		{
		}

		public void CleanUpManagedData(object managed)
		{
		}

		public int GetNativeDataSize()
		{
			return -1;
		}
	}
}
