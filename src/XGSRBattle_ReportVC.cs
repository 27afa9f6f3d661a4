/*
 * Shows the result of one attack: SetData copies the returned score into the bound Score property
 * and shows the returned item with a count of 1.
 */
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRBattle_ReportVC : M4u.M4uContextMonoBehaviour
{
	M4uProperty<int> score = new M4uProperty<int>();
    public int Score
    {
    	get
    	{
    		return score.Value;
    	}
    	set
    	{
    		score.Value = value;
    	}
    }

    public ItemVC item;

	public void SetData( XGSRHandler.RetBody_Attack attackResult )
	{
		Score = attackResult.score;
		item.SetData( attackResult.add, 1 );
	}




}
