/*
 * Holds one currency transaction for XmlSerializer. id is written as an attribute, and amount
 * (under the element name "amout"), waitForResponse and type are written as child elements. The
 * parameterless constructor that XmlSerializer needs sets waitForResponse to false explicitly.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
public class CurrencyTransaction
{
        public CurrencyTransaction()
        {                
                waitForResponse = false;
        }
        public CurrencyTransaction(string id, int amout , TransactionType type)
        {
                this.id = id;
                this.amount = amout;                
                this.type = type;
        }
		[XmlAttribute("id")]
                public string id;

		[XmlElement("amout")]
                public int amount;

        [XmlElement("waitForResponse")]
		public bool waitForResponse;

		[XmlElement("type")]
                public TransactionType type;
}
