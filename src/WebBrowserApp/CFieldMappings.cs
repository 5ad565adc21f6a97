/*
 * Holds a list of CFieldMapping objects and converts it to and from a CSimpleXmlElement tree.
 * AddToData writes one FieldMapping child per entry under the given element and lets each mapping
 * fill in its own child. ReadFromData rebuilds the list from those children in the order they are
 * returned.
 */
using System.Collections;

namespace WebBrowserApp
{
    public class CFieldMappings
    {
        private ArrayList mFieldMappings = new ArrayList();

        public ArrayList FieldMappings
        {
            get { return mFieldMappings; }
            set { mFieldMappings = value; }
        }

        public void AddToData(CSimpleXmlElement FieldMappingsElement)
        {
            if (FieldMappingsElement != null)
            {
                foreach(CFieldMapping FieldMapping in mFieldMappings)
                {
                    CSimpleXmlElement FieldMappingElement = FieldMappingsElement.AddChildElement("FieldMapping");
                    FieldMapping.AddToData(FieldMappingElement);
                }
            }
        }

        public void ReadFromData(CSimpleXmlElement FieldMappingsElement)
        {
            if (FieldMappingsElement != null)
            {
                // This runs only for a non-null element, so a null argument keeps the current
                // mappings. With no FieldMapping children, the list ends up empty.
                FieldMappings.Clear();
                System.Collections.Generic.List<CSimpleXmlElement> FieldMappingElements = FieldMappingsElement.GetSimpleXmlElements("FieldMapping");
                if(FieldMappingElements != null)
                {
                    CFieldMapping FieldMapping;
                    foreach (CSimpleXmlElement FieldMappingElement in FieldMappingElements)
                    {
                        FieldMapping = new CFieldMapping();
                        FieldMapping.ReadFromData(FieldMappingElement);
                        FieldMappings.Add(FieldMapping);
                    }
                }
            }
        }
    }
}
