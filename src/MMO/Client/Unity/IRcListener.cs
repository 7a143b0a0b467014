/*
 * Callbacks for a reception connection: connect, login with an account id and token, and
 * disconnect.
 */
using MMO.Common.Operations;
using MMO.DbProxy;
namespace MMO.Client.Unity
{
	public interface IRcListener
	{
		void OnConnect();
		void OnLogining(int iAccountId, string strToken);
		void OnDisconnect(ExitGames.Client.Photon.StatusCode returnCode);
	}
}
