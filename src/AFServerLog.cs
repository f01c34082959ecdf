using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Writes the packet, event and socket log lines of a run through Debug.Log. Packets are logged as
/// they go out (a_bSend true) and as their replies come back.
/// </summary>
public class AFServerLog : MonoSingletonPersistent<AFServerLog>
{
	public void PacketLog(bool a_bSend, Protocall.SEND_NET_CMD a_eCmd, params object[] a_kArgs)
	{
		Debug.Log(string.Format("[Packet] {0} {1}({2}) {3}", a_bSend ? "Send" : "Recv", a_eCmd, (int)a_eCmd, Join(a_kArgs)));
	}

	public void EventLog(params object[] a_kArgs)
	{
		Debug.Log("[Event] " + Join(a_kArgs));
	}

	public void SocketLog(bool a_bSend, string a_kName, params object[] a_kArgs)
	{
		Debug.Log(string.Format("[Socket] {0} {1} {2}", a_bSend ? "Send" : "Recv", a_kName, Join(a_kArgs)));
	}

	// 인자를 ", "로 잇는다. 리스트 같은 묶음은 그 원소들을 [ ] 안에 쓴다.
	private string Join(object[] a_kArgs)
	{
		StringBuilder kBuilder = new StringBuilder();
		for (int i = 0; a_kArgs != null && i < a_kArgs.Length; ++i)
		{
			if (i > 0)
				kBuilder.Append(", ");

			IEnumerable kList = a_kArgs[i] as IEnumerable;
			if (kList != null && !(a_kArgs[i] is string))
			{
				kBuilder.Append('[');
				bool bFirst = true;
				foreach (object kItem in kList)
				{
					if (!bFirst)
						kBuilder.Append(", ");
					kBuilder.Append(kItem);
					bFirst = false;
				}
				kBuilder.Append(']');
			}
			else
			{
				kBuilder.Append(a_kArgs[i]);
			}
		}
		return kBuilder.ToString();
	}
}
