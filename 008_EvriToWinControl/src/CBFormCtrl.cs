/*
 * Takes a snapshot of a WinForms control as plain data: its type name, its namespace, and a table
 * of property names and values, keeping only properties whose declared type is serializable. A
 * clipboard data format named after this class's full type name is registered once, in the static
 * constructor, and exposed through Format.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace EvriTo.WinControl
{
    [Serializable]//序列化
    public class CBFormCtrl
    {

        private static DataFormats.Format format;
        static CBFormCtrl()
        {
            // GetFormat registers the name with the system the first time it is seen, so the same
            // name always maps to the same format ID.
            format = DataFormats.GetFormat(typeof(CBFormCtrl).FullName);
        }
        public static DataFormats.Format Format
        {
            get
            {
                return format;
            }
        }
        private String ctrlName;
        public String CtrlName
        {
            get
            {
                return ctrlName;
            }
            set
            {
                this.ctrlName = value;
            }
        }
        private String partialName;
        public String PartialName
        {
            get
            {
                return partialName;
            }
            set
            {
                this.partialName = value;
            }
        }
        /// <summary>
        /// Keys are property names and values are what each property held at construction. Only the
        /// Control constructor fills it, so the parameterless constructor leaves it empty.
        /// </summary>
        private Hashtable propertyList = new Hashtable();
        public Hashtable PropertyList
        {
            get
            {
                return propertyList;
            }
        }
        /// <summary> 
        /// Overloading Constructors
        /// </summary>

        public CBFormCtrl()
        {

        }
        public CBFormCtrl(Control ctrl)
        {
            this.CtrlName = ctrl.GetType().Name;
            this.PartialName = ctrl.GetType().Namespace;
            //get all properties using .NET reflection method
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(ctrl);
            foreach (PropertyDescriptor prop in props)
            {
                try
                {
                    // The check is on the declared property type, not on the runtime value. A
                    // property that throws when read is traced and left out, and the loop goes on
                    // with the rest.
                    if (prop.PropertyType.IsSerializable)
                        this.propertyList.Add(prop.Name, prop.GetValue(ctrl));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }
    }
}
