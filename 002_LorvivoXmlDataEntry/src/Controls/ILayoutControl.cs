/*
 * Contract for a layout that holds data input container controls by position, finds a control by
 * its instance or by its document item, lists the controls that have errors, and selects a
 * document item.
 */
using System.Collections.Generic;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
	interface ILayoutControl
	{
		void AddControl(DataInputContainerControl control);
		void InsertControl(int index, DataInputContainerControl control);
		void RemoveControl(int index);
		void ClearControls();

		void Prepare();
		void Commit();

		IList<DataInputContainerControl> ErroredControls { get; }

		void SelectItem(UserDocumentModelItem selectedItem);

		int IndexOf(DataInputContainerControl control);
		int IndexOf(UserDocumentModelItem userDocumentModelItem);
	}
}
