/*
 * A combo box that edits one user document item whose template is a drop-down. It lists the
 * template's enumeration entries and lets the user either pick one or type free text. After each
 * selection change, text change or validation, TryUpdateValue writes the result into the item. It
 * first matches the typed text to an entry, otherwise uses the selected entry, otherwise parses
 * the raw text. On an exception it clears the item's value and keeps the exception in Error, and
 * either way it raises ValueUpdated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
  public class DropDownComboBox : ComboBox, IDataInputControl
  {
    public event EventHandler ValueUpdated;
    private readonly UserDocumentModelItem _userModelItem;
    /// <summary>
    /// Entry whose value string equals the current Text, set by TryUpdateValue; null when the text
    /// matches no entry.
    /// </summary>
    private DataEnumInputComboBoxValue _enumValueSelectedByText;
    private Exception               _error;

    public DropDownComboBox(UserDocumentModelItem userModelItem)
    {
      _userModelItem = userModelItem;

      ValueMember = "Value";
      DisplayMember = "Label";

      var items  = new List<DataEnumInputComboBoxValue>();
      // Without a hint the entries are built with EnumFormat.Any.
      var format = userModelItem.TemplateItem.Hint == null ? EnumFormat.Any : userModelItem.TemplateItem.Hint.EnumFormat;
      foreach (var schemaEnumerationItem in TemplateModelItem.EnumItems)
      {
        var comboValue = new DataEnumInputComboBoxValue(schemaEnumerationItem, format);
        items.Add(comboValue);
      }
      // A leading empty entry lets index 0 stand for no value, which the Value setter selects for
      // null; action fields get no empty entry.
      if (items.Count > 0 && !TemplateModelItem.IsActionField)
      {
        items.Insert(0, DataEnumInputComboBoxValue.Empty);
      }
      foreach (var item in items)
      {
        Items.Add(item);
      }

      DropDownStyle = ComboBoxStyle.DropDown;

      MaxLength = TemplateModelItem.MaxLength;
    }

    public Exception Error
    {
      get { return _error; }
    }

    public object UserInput
    {
      get
      {
        var item = SelectedItem as DataEnumInputComboBoxValue;
        // Returns the selected entry's inner Value, or the raw text when nothing is selected; the
        // Value getter instead returns the wrapper itself.
        return item != null ? item.Value : Text;
      }
    }

    public new object Value
    {
      get
      {
        var value = SelectedItem as DataEnumInputComboBoxValue;
        if (value != null)
        {
          return value;
        }
        return Text;
      }
      set
      {
        if (value == null)
        {
          SelectedIndex = 0;
          return;
        }

        var stringValue = Convert.ToString(value);
        var item = GetEnumerationItemByValue(stringValue);
        if (item != null)
        {
          SelectedItem = item;
          return;
        }
        // Unmatched text is kept as typed and parsed right away, so Error and the item value
        // reflect it at once.
        Text = stringValue;
        TryUpdateValue();
      }
    }

    protected override void OnLostFocus(EventArgs e)
    {
      // Typed text that matches an entry becomes a real selection when focus leaves, so the box
      // shows that entry.
      if (_enumValueSelectedByText != null)
      {
        SelectedItem = _enumValueSelectedByText;
      }
      base.OnLostFocus(e);
    }

    protected override void OnValidating(CancelEventArgs e)
    {
      TryUpdateValue();
      base.OnValidating(e);
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      TryUpdateValue();
      base.OnSelectedIndexChanged(e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      TryUpdateValue();
      base.OnTextChanged(e);
    }

    protected virtual void OnValueUpdated()
    {
      var handler = ValueUpdated;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    private DropDownTemplateModelItem TemplateModelItem
    {
      get { return (DropDownTemplateModelItem) _userModelItem.TemplateItem; }
    }

    private void TryUpdateValue()
    {
      try
      {
        // A text match is checked before SelectedItem, so typing an entry's value is honoured even
        // if the list selection differs.
        _enumValueSelectedByText = GetEnumerationItemByValue(Text);
        if (_enumValueSelectedByText != null)
        {
          TemplateModelItem.ParseEnumerationValue(_enumValueSelectedByText.Value.Value.ToString());
          _userModelItem.Value = _enumValueSelectedByText.Value.Value.ToString();
          _error = null;
        }
        else
        {
          var enumValue = SelectedItem as DataEnumInputComboBoxValue;
          if (enumValue != null)
          {
            var item = enumValue.Value;
            // The shared empty entry is parsed as null, but its own value string is still stored
            // in the item.
            if (ReferenceEquals(item, SchemaEnumerationItem.Empty))
            {
              TemplateModelItem.ParseEnumerationValue(null);
              _userModelItem.Value = item.Value.ToString();
            }
            else
            {
              TemplateModelItem.ParseEnumerationValue(item.Value.ToString());
              _userModelItem.Value = item.Value.ToString();
            }
            _error = null;
          }
          else
          {
            // Free text goes through ParseTextValue; if it throws, the catch sets the item value
            // to null and records the exception.
            TemplateModelItem.ParseTextValue(Text);
            _userModelItem.Value = Text;
            _error = null;
          }
        }
      }
      catch (Exception e)
      {
        _userModelItem.Value = null;
        _error = e;
      }
      OnValueUpdated();
    }

    private DataEnumInputComboBoxValue GetEnumerationItemByValue(string value)
    {
      foreach (DataEnumInputComboBoxValue item in Items)
      {
        // The comparison is case-sensitive, so text "abc" matches an entry valued "abc" but not
        // "ABC"; entry values that are not strings compare as null.
        if (string.Compare(value, item.Value.Value as string) == 0)
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// These explicit interface members forward to the control's own SizeChanged event and Height.
    /// </summary>
    event EventHandler IDataInputControl.SizeChanged
    {
      add { SizeChanged += value; }
      remove { SizeChanged -= value; }
    }

    int IDataInputControl.Height
    {
      get { return Height; }
    }
  }
}
