using BaseFrame;
using JetBrains.Annotations;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The world's tournament screen, pushed from the world map for the world it shows
    /// (BB_GlobalData.prevWorldMapIndex): the preparing page before the start, the progress page
    /// while it runs. When a page's timer sees the state change, the other page takes its place.
    /// A locked tournament shows neither page.
    /// </summary>
    public class Tournament_Ui : IBaseUi
    {
        [SerializeField] private TournamentPreparingViewController _preparingView;
        [SerializeField] private TournamentProgressViewController _progressView;

        private TournamentViewModel _tournamentVm;

        private void Awake()
        {
            _preparingView.onFinish = ShowPage;
            _progressView.onFinish = ShowPage;
        }

        [UsedImplicitly]
        private void OnSpawned()
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(gameObject);

            _tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            _tournamentVm.SelectTournament(BB_GlobalData.prevWorldMapIndex);
            _tournamentVm.CheckState();

            _preparingView.Construct(_tournamentVm);
            _progressView.Construct(_tournamentVm);
            ShowPage();
        }

        [UsedImplicitly]
        private void OnDespawned()
        {
            HidePage(_preparingView);
            HidePage(_progressView);
        }

        private void ShowPage()
        {
            HidePage(_preparingView);
            HidePage(_progressView);

            switch (_tournamentVm.GetState())
            {
                case BF_Enum.eTournameState.Preparing:
                    _preparingView.Show();
                    break;
                case BF_Enum.eTournameState.InProgress:
                    _progressView.Show();
                    break;
            }
        }

        private static void HidePage(ViewController page)
        {
            if (page.IsVisible)
                page.Hide();
        }
    }
}
