using UnityEngine;
using XLua;

/// <summary>
/// Info card of another alliance, opened from the alliance ranking.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class UnionInfoVC : M4u.M4uContextMonoBehaviour
{
	private bool inited;

	public UnionBaseVM Union { get; set; }

	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.Union = new UnionBaseVM(false);
		}
	}

	/// <summary>
	/// Asks the server for the alliance's base info; a failed lookup closes the card.
	/// </summary>
	public void SetData(int unionId)
	{
		this.TryInit();
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		ext.unionId = unionId;
		new UnionHandler(UnionHandler.Module._base, ext, delegate (bool success, object retBody) {
			if (success)
			{
				this.Union.SetData((class_Record_UnionBase_hx)retBody);
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}).func_Send_hx();
	}
}
