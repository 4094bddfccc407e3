using System;

namespace Calbevia.AxWrapper.Interop
{
	/// <summary>
	/// Names a component category (see <see cref="ComCategoryId"/>) that a COM-visible class is
	/// registered under; <see cref="WinFormsActiveXCtrl"/> writes them when the class is registered.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class ComCategoryAttribute : Attribute
	{
		public ComCategoryAttribute(string categoryId)
		{
			CategoryId = categoryId;
		}

		public string CategoryId { get; private set; }
	}
}
