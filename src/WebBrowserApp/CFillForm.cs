/*
 * Fills an HTML form in a hosted WebBrowser with values from an InterfaceDataValues, following the
 * field mappings of one CPageWithFields. FillFields walks the mappings and handles each one by its
 * type: text fields get their inner text set, checkboxes get a checked attribute, radio buttons
 * are clicked by matching value, and category selects are decoded into CComboChoice paths and then
 * set to the best-matching path. The decoded choices stay in mChoices, so ChoiceForValue looks up
 * the choices of the last category field decoded. CategoryElement subscribers receive each
 * category select element before its options are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WebBrowserApp
{
    //*************************************************************************
    //  CFillForm
    //*************************************************************************
    public class CFillForm
    {
        public delegate void CategoryElementHandler(HtmlElement Element);

        public  event CategoryElementHandler CategoryElement
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mCategoryElement += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mCategoryElement -= value; }
        }

        private CategoryElementHandler mCategoryElement;

        /// <summary>
        /// Walks the options recursively from Index, one call per option, turning each into a
        /// CComboChoice whose Names is the path of cleaned option texts from the top of the tree
        /// down to it. An option's depth is the number of '|' characters in its text. Strings is
        /// the running path and is changed in place, so each choice stores its own clone.
        /// </summary>
        private ArrayList DecodeCategoryChoice(
            ArrayList       Choices,
            ArrayList       Strings,
            int             LastLevel,
            HtmlElementCollection   Options,
            int             Index)
        {
            string      Value,OptionText;
            int         Level;

            if (Index >= Options.Count)
            {
                return Choices;
            }
            Value = Options[Index].GetAttribute("value");
            OptionText = Options[Index].InnerText;

            // An option lacking a value or text is skipped, and LastLevel is passed on unchanged
            // so the next option is compared with the last kept one.
            if ( (Value != null) && (OptionText != null))
            {
                int     Length,LengthWithoutBars;

                Length = OptionText.Length;
                LengthWithoutBars = OptionText.Replace("|", "").Length;
                Level = Length - LengthWithoutBars;
                OptionText = OptionText.Replace("|", "");
                OptionText = OptionText.Replace("_", "");
                OptionText = OptionText.Trim();
                OptionText = OptionText.ToLower();

                // A deeper option appends one name however many levels it jumps; with path [a] at
                // level 0, "||b" at level 2 gives [a, b].
                if (Level > LastLevel )
                {
                    Strings.Add(OptionText);
                    Choices.Add( new CComboChoice( (ArrayList) Strings.Clone(), Value ));
                }
                else
                {
                    int     cut;

                    // At the same depth or shallower, the path is cut back to the parent first.
                    // For example, with LastLevel 2, Level 1 and path [a, b, c], cut is 2, leaving
                    // [a], and the new option then makes [a, x].
                    cut = LastLevel - Level + 1;
                    // If the path is shorter than cut, nothing is removed; path [a] with LastLevel
                    // 3 and Level 0 gives cut 4, so the new option just makes [a, x].
                    if (Strings.Count >= cut)
                    {
                        Strings.RemoveRange(Strings.Count - cut, cut);
                    }
                    Strings.Add(OptionText);
                    Choices.Add( new CComboChoice( (ArrayList) Strings.Clone(), Value ));
                }
                return DecodeCategoryChoice(
                    Choices,
                    Strings,
                    Level,
                    Options,
                    Index+1);
            }
            else
            {
                return DecodeCategoryChoice(
                    Choices,
                    Strings,
                    LastLevel,
                    Options,
                    Index + 1);
            }
 
        }
      
        /// <summary>
        /// Compares the prefix with string Equals, which is ordinal and case-sensitive; both
        /// arguments must be non-null.
        /// </summary>
        public static bool StringBeginsWith(string S, string With)
        {
            if ( (S.Length >= With.Length) && (S.Substring(0, With.Length).Equals(With)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Replaced on every DecodeCategoryChoices call, so it only holds the most recently decoded
        /// select.
        /// </summary>
        private ArrayList mChoices = new ArrayList();

        /// <summary>
        /// Returns the first choice whose Value equals the given string exactly, or null when none
        /// does or when Value is null.
        /// </summary>
        public CComboChoice ChoiceForValue(string Value)
        {
            CComboChoice Return = null;

            if ((mChoices == null) || (Value == null))
            {
                return null;
            }

            foreach (CComboChoice ent in mChoices)
            {
                if (ent.Value.Equals(Value))
                {
                    Return = ent;
                    break;
                }

            }


            return Return;
        }

        /// <summary>
        /// Decodes the select whose id is ComboName into a list of CComboChoice paths, stored in
        /// mChoices and returned.
        /// </summary>
        private ArrayList DecodeCategoryChoices(WebBrowser webBrowser,string ComboName)
        {
            HtmlElement ComboBox;
            ArrayList Strings;
            HtmlElementCollection OptionGroups,Options;

            // Resetting here drops choices from any earlier category field.
            mChoices = new ArrayList();

            ComboBox = webBrowser.Document.GetElementById(ComboName);
            if (ComboBox == null)
            {
                // A missing element gives an empty list, so FillCategoryField finds no match and
                // leaves the page alone.
                return mChoices;
            }

            if (mCategoryElement != null)
            {
                mCategoryElement.Invoke( ComboBox );
            }
           
            OptionGroups = ComboBox.GetElementsByTagName("OPTGROUP");
            // Without option groups, every option is decoded as one tree starting at LastLevel 0;
            // a top-level option with no bars then takes the cut branch, where cut 1 on an empty
            // path removes nothing, giving [x], and the next top-level option replaces it as [y].
            if ( (OptionGroups == null) || (OptionGroups.Count == 0))
            {

                Strings = new ArrayList();
                Options = ComboBox.GetElementsByTagName("OPTION");
                return DecodeCategoryChoice(
                            mChoices,
                            Strings,
                            0,
                            Options,
                            0);
            }
            else
            {
                string  Label;
                ArrayList GroupChoices,GroupStrings;
                HtmlElementCollection GroupOptions;

                foreach (HtmlElement Group in OptionGroups)
                {
                    // A group with no label is skipped, along with all of its options.
                    Label = Group.GetAttribute("label");
                    if (Label != null)
                    {
                        Label = Label.Replace("|", "");
                        Label = Label.Replace("_", "").ToLower();
                        Label = Label.Trim();

 
                        GroupChoices = new ArrayList();
                        GroupStrings = new ArrayList();
                        // Each group's decoding starts with a path that holds only the cleaned
                        // group label, one level above the group's options, so the label stays
                        // first in every path.
                        GroupStrings.Add(Label);

                        GroupOptions = Group.GetElementsByTagName("OPTION");

                        // LastLevel -1 makes a top-level option in the group count as deeper, so
                        // it is appended after the label, giving [label, x].
                        GroupChoices = DecodeCategoryChoice(
                            GroupChoices,
                            GroupStrings,
                            -1,
                            GroupOptions,
                            0);
                        if (GroupChoices != null)
                        {
                            mChoices.AddRange(GroupChoices);
                        }
                    }
                }

                return mChoices;

            }


        } //DecodeCategoryChoices

        /// <summary>
        /// Picks, among the decoded choices, the one whose full path equals any path the data
        /// values give for this mapping, and sets the select's value to it.
        /// </summary>
        private void 
            FillCategoryField(
            ArrayList Choices, 
            CFieldMapping Mapping)
        {
            if (( Choices != null) && (Mapping != null))
            {
                ArrayList   ChosenCategories;
                
                // Each entry is itself a list of names forming one requested category path.
                ChosenCategories = mDataValues.CategoryChoiceForName(Mapping.DataFieldName);
                if (ChosenCategories != null)
                {
                    bool found = false;
                    CComboChoice BestMatch = null;

                    foreach (CComboChoice Choice in Choices)
                    {
                        foreach( ArrayList ChosenCategory in ChosenCategories)
                        {
                            // Reset for each requested path, so a match counts only if the whole
                            // path agrees.
                            found = false;

                            // Lengths must be equal, so a choice that is only a prefix or
                            // extension of a requested path never matches, and an empty requested
                            // path matches nothing.
                            if ((ChosenCategory.Count > 0) && (ChosenCategory.Count == Choice.Names.Count))
                            {
                                found = true;

                                for (int i = 0; i  < ChosenCategory.Count; i ++)
                                {
                                    // Names are compared case-insensitively after lowering both
                                    // sides.
                                    if ( !((string) Choice.Names[i]).ToLower().Equals( ((string) ChosenCategory[i]).ToLower()) )
                                    {
                                        found = false;
                                        break;
                                    }
                                }
                            }

                            if (found)
                            {
                                if (BestMatch == null)
                                {
                                    BestMatch = Choice;
                                }
                                else if (Choice.Names.Count > BestMatch.Names.Count)
                                {
                                    BestMatch = Choice;
                                }
                            }
                            

                        }

                    }

                    if (BestMatch != null)
                    {
                        HtmlElement ComboElement;


                        // The same id used to decode the choices, so the value is set on the
                        // select that was read.
                        ComboElement = mBrowser.Document.GetElementById(
                            Mapping.HTMLFieldName);

                        if (ComboElement != null)
                        {
                            ComboElement.SetAttribute("Value", BestMatch.Value);
                        }
                    }


                }
            }
        }




        /// <summary>
        /// Set once by the constructor; mBrowser must hold a loaded Document before FillFields
        /// runs, since every branch reads it.
        /// </summary>
        private InterfaceDataValues mDataValues;
        private WebBrowser          mBrowser;
        private CPageWithFields     mPageFields;


        public CFillForm(InterfaceDataValues DataValues,WebBrowser Browser, CPageWithFields PageFields)
        {
            mDataValues  = DataValues;
            mBrowser     = Browser;
            mPageFields  = PageFields;
        }

        /// <summary>
        /// Handles the mappings in list order, so a field named in several mappings ends up with
        /// the value of the last one applied.
        /// </summary>
        public void FillFields()
        {

            if ((mPageFields != null) && (mPageFields.FieldMappings != null))
            {
                foreach (CFieldMapping fm in mPageFields.FieldMappings.FieldMappings)
                {

                    switch (fm.FieldType)
                    {

                        case CFieldMapping.T_FIELD_TYPE.TEXT:
                            {
                                HtmlElementCollection HTMLElementCollection;

                                // Every element with the mapped name gets the same value, and a
                                // null value leaves an element unchanged.
                                HTMLElementCollection = mBrowser.Document.All.GetElementsByName(fm.HTMLFieldName);
                                if ( (HTMLElementCollection != null) && (HTMLElementCollection.Count > 0))
                                {
                                    for (int i = 0; i < HTMLElementCollection.Count; i++)
                                    {
                                        // A failure on one element is swallowed, so the remaining
                                        // elements with that name are still filled.
                                        try
                                        {

                                            HtmlElement Element;
                                            Element = HTMLElementCollection[i];
                                            string value;

                                            value = mDataValues.ValueForName(fm.DataFieldName);
                                            if (value != null)
                                            {
                                                Element.InnerText = value;
                                            }
                                        }
                                        catch (Exception) { }
                                    }

                                }
                            }
                            break;

                        case CFieldMapping.T_FIELD_TYPE.CHECKBOX:
                            {
                                HtmlElementCollection HTMLCollection;

                                HTMLCollection = mBrowser.Document.All.GetElementsByName(fm.HTMLFieldName);
                                if ((HTMLCollection != null) && (HTMLCollection.Count > 0))
                                {
                                    HtmlElement Check;
                                    string value;

                                    // Only the first element with the name is touched, and the
                                    // data value string is written to the checked attribute as it
                                    // stands.
                                    Check = HTMLCollection[0];

                                    value = mDataValues.ValueForName(fm.DataFieldName);
                                    if (value != null)
                                    {
                                        Check.SetAttribute("checked", value);
                                    }


                                }
                            }
                            break;

                        case CFieldMapping.T_FIELD_TYPE.RADIOBUTTON:
                            {
                                HtmlElementCollection Coll;

                                // Scans every input element in the document, not just those with a
                                // given name.
                                Coll = mBrowser.Document.GetElementsByTagName("Input");

                                if (Coll != null)
                                {
                                    foreach (HtmlElement Element in Coll)
                                    {

                                        string Value;

                                        Value = Element.GetAttribute("Value").ToLower();

                                        // This branch does not consult mDataValues: the mapping's
                                        // HTMLFieldName is compared case-insensitively with each
                                        // input's value, and the first match is clicked.
                                        if (Value == fm.HTMLFieldName.ToLower())
                                        {
                                            Element.InvokeMember("click");
                                            break;
                                        }
                                    }

                                }
                            }
                            break;


                        case CFieldMapping.T_FIELD_TYPE.CATEGORY:
                            {
                                ArrayList Choices;
                                // Decoding also replaces mChoices and raises CategoryElement for
                                // this select.
                                Choices = DecodeCategoryChoices(mBrowser, fm.HTMLFieldName);

                                FillCategoryField(Choices,fm);
                            }
                            break;
                    }

                }
            }
        }







    } //CFillForm
}
