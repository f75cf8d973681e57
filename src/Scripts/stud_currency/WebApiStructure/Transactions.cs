/*
 * Describes the XML layout of transactions grouped by user. Transactions writes a UserTransactions
 * element with one UserTransaction per user, and each of those carries a Userid attribute and a
 * Transactions element containing one Transaction per CurrencyTransaction. Every constructor
 * creates an empty list, so new and deserialized instances start with an empty list rather than
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

[Serializable]
public class Transactions
{
		[XmlArray("UserTransactions"),XmlArrayItem("UserTransaction", typeof(UserTransactions))]		
                public List<UserTransactions> userTransactions;

                public Transactions()
                {
                        userTransactions = new List<UserTransactions>();
                }
}

[Serializable]
public class UserTransactions
{
		[XmlAttribute("Userid")]
                public string userid;

                [XmlArray("Transactions"), XmlArrayItem("Transaction",typeof(CurrencyTransaction)) ]                
                public List<CurrencyTransaction> transactions;

                public UserTransactions()
                {                        
                        transactions = new List<CurrencyTransaction>();
                }

                public UserTransactions(string userid)
                {
                        this.userid = userid;
                        transactions = new List<CurrencyTransaction>();
                }

}
