/*
 * Maps an HTML form field to a data field, tagged with a field kind, and saves or loads that
 * mapping as three child elements of a CSimpleXmlElement. AddToData writes the kind by its enum
 * name, and ReadFromData matches the name back. CComboChoice pairs a list of names with one value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TaskPanelLibrary;

namespace WebBrowserApp
{
    public class CFieldMapping
    {
        #region Type definition

        /// <summary>
        /// The kinds are stored by name, not by number, so reordering them keeps saved data
        /// readable, but renaming one breaks it.
        /// </summary>
        public enum T_FIELD_TYPE
        {
            TEXT = 0,
            CATEGORY,
            CHECKBOX,
            RADIOBUTTON,
            BUTTON
        };

        #endregion

        #region Fields

        private T_FIELD_TYPE mFieldType;
        private string mHTMLFieldName = "";
        private string mDataFieldName = "";

        #endregion

        #region Properties

        public T_FIELD_TYPE FieldType
        {
            get { return mFieldType; }
            set { mFieldType = value; }
        }
        public string HTMLFieldName
        {
            get { return mHTMLFieldName; }
            set { mHTMLFieldName = value; }
        }
        public string DataFieldName
        {
            get { return mDataFieldName; }
            set { mDataFieldName = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null element is ignored, and nothing is written. The kind is written as its enum name,
        /// for example "CHECKBOX".
        /// </summary>
        public void AddToData(CSimpleXmlElement FieldMappingElement)
        {
            if (FieldMappingElement != null)
            {
                FieldMappingElement.AddChildElement("FieldType", FieldType.ToString());
                FieldMappingElement.AddChildElement("HTMLField", HTMLFieldName);
                FieldMappingElement.AddChildElement("DATAField", DataFieldName);
            }
        }

        public void ReadFromData(CSimpleXmlElement FieldMappingElement)
        {
            // The kind is reset to TEXT before the null check, so a null element still resets it
            // but leaves both names as they were.
            this.FieldType = T_FIELD_TYPE.TEXT;
            if (FieldMappingElement != null)
            {
                string TypeStr = FieldMappingElement.GetElement("FieldType", "TEXT");
                // The match is exact and case-sensitive. "checkbox", an unknown name, or a missing
                // element (whose default is "TEXT") all leave the kind as TEXT.
                if (TypeStr == T_FIELD_TYPE.BUTTON.ToString())
                    this.FieldType = T_FIELD_TYPE.BUTTON;
                else if (TypeStr == T_FIELD_TYPE.CATEGORY.ToString())
                    this.FieldType = T_FIELD_TYPE.CATEGORY;
                else if (TypeStr == T_FIELD_TYPE.CHECKBOX.ToString())
                    this.FieldType = T_FIELD_TYPE.CHECKBOX;
                else if (TypeStr == T_FIELD_TYPE.RADIOBUTTON.ToString())
                    this.FieldType = T_FIELD_TYPE.RADIOBUTTON;

                // A missing element gives an empty name.
                this.HTMLFieldName = FieldMappingElement.GetElement("HTMLField", "");
                this.DataFieldName = FieldMappingElement.GetElement("DATAField", "");
            }
        }
        #endregion
    }

    public class CComboChoice
    {
        #region Fields

        private ArrayList mNames = new ArrayList();
        private string mValue = "";

        #endregion

        #region Properties

        public CComboChoice(ArrayList Names, string Value)
        {
            // The caller's list is kept by reference and not copied, so later changes made through
            // Names or by the caller are shared.
            mNames = Names;
            mValue = Value;
        }
        public ArrayList Names
        {
            get { return mNames; }
        }
        public string Value
        {
            get { return mValue; }
        }

        #endregion
    }
}
