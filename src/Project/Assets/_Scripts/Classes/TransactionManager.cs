/*
 * Keeps a persistent journal of currency transfers per user and settles them with the server.
 * SetUser selects or creates the user's journal. Deposit and Withdraw create a GUID-keyed entry,
 * save the journal to PlayerPrefs, and on the next frame move the amount locally and send it to
 * the server. CompleteTransaction, fed by the server's reply, undoes the local move on failure and
 * drops the entry. Entries still in the journal after a reload are marked as not waiting, so
 * SendTransactionsToServer runs them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransactionManager : IndestructibleSingletonBehaviour<TransactionManager> {
	public const string TRANSACTION_KEY = "Transactions";
	
	/// <summary>
	/// Every user's journal, serialized whole under TRANSACTION_KEY on each save.
	/// </summary>
	private Transactions m_transactions;
	/// <summary>
	/// Journal of the current user; null until SetUser, and Deposit or Withdraw log an error
	/// without it.
	/// </summary>
	private UserTransactions m_userTransactions;

	public float timeOut = 1f;
	
	protected override void Awake(){
		base.Awake();
		
		m_transactions = LoadTransactions();
		if (m_transactions == null){
			m_transactions = new Transactions();
		}
	}
	
	public void SetUser(string id){
		// Journals are keyed by the id plus "_transactions", e.g. "42_transactions" for id "42".
		m_userTransactions = GetUserTransactions(id + "_transactions");
		if (m_userTransactions == null){
			m_userTransactions = new UserTransactions(id + "_transactions");
			m_transactions.userTransactions.Add(m_userTransactions);
		}
	}

	public void SendTransactionsToServer(){
		if (m_userTransactions == null){
			return;
		}
		
		foreach(CurrencyTransaction t in m_userTransactions.transactions){
			// Skips entries already applied in this session that are awaiting a reply.
			if (!t.waitForResponse){
				StartCoroutine(ApplyTransaction(t));
			}
		}
	}
	public void Deposit(int amount){
		PerformTransaction(amount, TransactionType.Deposit);
	}

	public void Withdraw(int amount){
		PerformTransaction(amount, TransactionType.Withdraw);
	}

	public void PerformTransaction(int amount, TransactionType Type){
		if (m_userTransactions == null){
			Debug.LogError("PerformTransaction: no user to perform transaction on");
			return;
		}

		CurrencyTransaction t = CreateTransaction(amount, Type);
		PushTransaction(t);

		// The coroutine runs up to its first yield here, marking the entry as waiting; the balance
		// transfer happens a frame later, after this save.
		StartCoroutine("ApplyTransaction", t);
		SaveTransactions();
	}

	public void CompleteTransaction(string id, bool success){
		CurrencyTransaction t = GetTransaction(id);
		if (t != null){
			// Failure undoes the local move; on success or failure, the entry leaves the journal.
			if (!success)
				ReverseApplyTransaction(t);
			
			PopTransaction(t);
			SaveTransactions();
		}
	}
	
	private CurrencyTransaction CreateTransaction(int amount, TransactionType type){
		string id = System.Guid.NewGuid().ToString();
		CurrencyTransaction transaction = new CurrencyTransaction(id, amount, type);
		return transaction;
	}

	private IEnumerator ApplyTransaction(CurrencyTransaction transaction){
		transaction.waitForResponse = true;
		switch(transaction.type){
		case TransactionType.Deposit:
			// Deposit example: 100 moves through TransferStudsToCurrency and is reported to the
			// server under the entry's id; ReverseApplyTransaction moves it back with
			// TransferCurrencyToStuds.
			yield return 0;
			User.instance.TransferStudsToCurrency(transaction.amount);
			LegoAPI.instance.Deposit(transaction.id, transaction.amount);
			break;
		case TransactionType.Withdraw:
			yield return 0;
			User.instance.TransferCurrencyToStuds(transaction.amount);
			LegoAPI.instance.Withdraw(transaction.id, transaction.amount);
			break;
		default:
			Debug.LogError("ApplyTransaction: unknown transaction type");
			break;
		}
	}
	
	private void ReverseApplyTransaction(CurrencyTransaction transaction){
		transaction.waitForResponse = false;
		switch(transaction.type){
		case TransactionType.Deposit:
			User.instance.TransferCurrencyToStuds(transaction.amount);
			break;
		case TransactionType.Withdraw:
			User.instance.TransferStudsToCurrency(transaction.amount);
			break;
		default:
			Debug.LogError("ReverseApplyTransaction: unknown transaction type");
			break;
		}
	}

	private void SaveTransactions(){
		PlayerPrefs.SetString(TRANSACTION_KEY, Serializer.SerializeObjectToString(m_transactions));
		PlayerPrefs.Save();
	}
	
	private Transactions LoadTransactions(){
		Transactions transactions = null;

		string serializedTransactions =  PlayerPrefs.GetString(TRANSACTION_KEY, string.Empty);
		if (!string.IsNullOrEmpty(serializedTransactions)){
			transactions = Serializer.DeserializeStringToObject<Transactions>(serializedTransactions);
		}
		
		if (transactions != null && transactions.userTransactions != null){
			foreach(UserTransactions userTransactions in transactions.userTransactions){
				if (userTransactions.transactions != null){
					foreach(CurrencyTransaction t in userTransactions.transactions){
						// Reloaded entries have no pending reply, so they are marked for resending
						// by SendTransactionsToServer.
						t.waitForResponse = false;
					}
				}
			}
		}
		
		return transactions;
	}

	private void PushTransaction(CurrencyTransaction transaction){
		foreach(CurrencyTransaction t in m_userTransactions.transactions){
			if (t.id == transaction.id){
				// A duplicate id is logged and not added, but the caller still applies it.
				Debug.LogError("PushTransaction: transaction id already exists");
				return;
			}
		}
		m_userTransactions.transactions.Add(transaction);
	}

	private void PopTransaction(CurrencyTransaction transaction){
		for(int i = 0; i < m_userTransactions.transactions.Count; i++){
			if (m_userTransactions.transactions[i].id == transaction.id){
				m_userTransactions.transactions.RemoveAt(i);
				return;
			}
		}
		
		Debug.LogError("PopTransaction: transaction id already not found");
	}
	
	private CurrencyTransaction GetTransaction(string id){
		foreach(CurrencyTransaction t in m_userTransactions.transactions){
			if (t.id == id){
				return t;
			}
		}
		return null;
	}

	private UserTransactions GetUserTransactions(string userid){
		foreach(UserTransactions t in m_transactions.userTransactions){
			if (t.userid == userid){
				return t;
			}
		}
		return null;
	}
}
