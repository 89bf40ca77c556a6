/*
 * Spawns one generated symbol per rule when enabled, counts matches, and raises
 * EvtOnAllSymbolMatched once every spawned symbol has been matched. Each match adds a point and
 * returns the symbol to SymbolManager, and OnDisable removes any symbols still unmatched.
 */
using UnityEngine;

public class SymbolSlots : MonoBehaviour 
{
	private int mSymbolMatchLeft = 0;
	
	public SymbolRule[] mSymbolRules = new SymbolRule[0];
	
	public event System.Action EvtOnAllSymbolMatched;
	
	void OnEnable()
	{
		Quaternion rot = Quaternion.AngleAxis(2.0f, Vector3.forward);
		// With no rules the count is 0 and, since no symbol can report a match, the event never
		// fires.
		mSymbolMatchLeft = mSymbolRules.Length;
		
		Transform trans = transform;
		
		foreach (SymbolRule rule in mSymbolRules)
		{
			rule.mInstance = SymbolManager.instance.addSymbol(trans);
			rule.mInstance._Transform.position = trans.position + (Vector3)rule.mVisualOffset;
			rule.mInstance._Transform.rotation = rot;

			if (rule.mEasy)
				rule.mInstance.generateEasy(rule.mMinStep, rule.mMaxStep);
			else
				rule.mInstance.generate(rule.mMinStep, rule.mMaxStep);
				
			rule.mInstance.mEvtSymbolMatched = OnSymbolMatched;
		}
	}
	
	void OnDisable()
	{
		foreach (SymbolRule rule in mSymbolRules)
		{
			if (rule.mInstance != null)
			{
				rule.mInstance.mEvtSymbolMatched = null;
				SymbolManager.instance.removeSymbol(rule.mInstance);
				rule.mInstance = null;
			}
		}
	}
	
	void OnSymbolMatched(RandomSymbol symbol)
	{
		GlobalStats.instance.lastScore++;
		SymbolManager.instance.removeSymbol(symbol);
		symbol.mEvtSymbolMatched = null;
		
		foreach (SymbolRule rule in mSymbolRules)
		{
			if (rule.mInstance == symbol)
			{
				// Clearing the rule's reference keeps OnDisable from removing this symbol a second
				// time.
				rule.mInstance = null;
				break;
			}
		}
		
		if (--mSymbolMatchLeft == 0)
		{
			if (EvtOnAllSymbolMatched != null)
				EvtOnAllSymbolMatched();
		}
	}
	
	void OnDrawGizmos()
	{
		// Uses the same 2-degree tilt and offsets as OnEnable, so the two editor squares mark
		// where symbols will appear.
		Quaternion rot = Quaternion.AngleAxis(2.0f, Vector3.forward);
		Vector3 cube0 = new Vector3(4.5f, 4.5f);
		Vector3 cube1 = new Vector3(6.5f, 6.5f);
		
		Transform trans = transform;
		
		foreach (SymbolRule rule in mSymbolRules)
		{
			Vector3 pos = trans.position + (Vector3)rule.mVisualOffset;
			
			Gizmos.matrix = Matrix4x4.TRS(pos, rot, Vector3.one);
			Gizmos.DrawWireCube(Vector3.zero, cube0);
			Gizmos.DrawWireCube(Vector3.zero, cube1);
		}
	}
}
