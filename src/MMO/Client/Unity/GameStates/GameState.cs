/*
 * Lists the client's connection and world states, and defines what a state object implements:
 * activation hooks, a per-frame update, and handlers for Photon events, operation responses and
 * status changes.
 */
namespace MMO.Client.Unity.GameStates {
	public enum GameState {
		Connected,
		Disconnected,
		WaitForConnect,
		WorldEntered
	}

	public interface IGameState {
		GameState State { get; }
		void OnActivate();
		void OnDeactivate();
		bool OnEventReceive(ExitGames.Client.Photon.EventData eventData);
		bool OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse);
		bool OnStatusChanged(ExitGames.Client.Photon.StatusCode statusCode);
		void OnUpdate();
	}
}
