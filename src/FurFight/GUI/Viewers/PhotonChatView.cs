/*
 * A chat panel whose only extra behaviour is its back button hiding it.
 */
namespace FurFight.GUI.Viewers
{
	public sealed class PhotonChatView : BaseViewer
    {
        public void OnBackButtonClicked()
        {
            Hide();
        }
    }
}
