/*
 * Holds the XML-serializable settings of one key button: a grid location, four code and four text
 * slots, a function that defaults to Alpha, and a width of 2.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace IxroRo
{
    [XmlRoot(ElementName="AlphaButtonLogic", IsNullable=false)]
    public class AlphaButtonLogic
    {
        public Point ButtonGridLocation;
        
        public int[] ButtonUniCode = new int[4];
        
        public string[] ButtonText = new string[4];
        
        public KeyButtonFunction ButtonFunction = KeyButtonFunction.Alpha;
        
        public int ButtonWidth = 2;
    }
}
