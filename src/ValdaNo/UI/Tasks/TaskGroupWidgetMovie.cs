/*
 * Holds two group variants. TaskGroupWidgetMovie binds to the movie targeted by its first task,
 * refreshes the movie info every frame, and plays a cash-burst particle whose emission rate is
 * scaled from an amount; the particle is registered with InGameUiManager in Awake and removed on
 * destroy. TaskGroupWidgetAncillaries, every frame, sums the physical and digital home-video
 * balances across all studio movies and markets. It shows the total since the current
 * home-entertainment deal started and maps the last two days' total to a particle emission rate.
 */
using Coffee.UIExtensions;
using FuseBox;
using ValdaNo.Accounting;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.UI
{
    public class TaskGroupWidgetMovie : TaskGroupWidgetBase
    {
        [Space]
        public MovieWidget  movieInfo;

        [Space] 
        public UIParticle   cashBurst;
        public Rules.PmoBlock cashBurstScale;

        private string movieId;

        protected override void Awake()
        {
            base.Awake();
            
            if (this.cashBurst != null)
                InGameUiManager.I.AttachCashBurst(this.cashBurst);
        }

        void OnDestroy()
        {
            if (this.cashBurst != null)
                InGameUiManager.I.DetachCashBurst(this.cashBurst);
        }
        
        void Update()
        {
            // Nothing is shown until Configure has read a movie id from the first task.
            if (movieId.IsFilled())
                movieInfo?.Set(movieId);
        }

        protected override void Configure(string taskId)
        {
            var userTaskEntry = TaskSvc.I[taskId];
            movieId = userTaskEntry.targetId;
            
            if (movieId.IsFilled())
                movieInfo?.Set(movieId);
        }

        public void TriggerCashBurst(float total)
        {
            // cashBurstScale converts the amount into an emission rate before the burst plays.
            cashBurst?.SetEmissionRate(cashBurstScale.Transform(total));
            cashBurst?.Play();
        }
    }

    public class TaskGroupWidgetAncillaries : TaskGroupWidgetBase
    {
        [Space] 
        public CurrencyWidget heRevenue;
        public CurrencyWidget tvRevenue;
        [Space] 
        public UIParticle particles;
        public Rules.PmoBlock particlesScale;

        string movieId;
        
        void Update()
        {
            var thisMonth = GameTimeSvc.I.current;
            var recentRevenue = 0f;
            var he = 0f;
            
            var deal = AncillariesSvc.I.GetCurrentHomeEntDeal();
            // Without a current deal both sums stay at zero, so the display shows 0 and emission
            // uses particlesScale.Transform(0).
            if (deal != null)
            {
                foreach (var movie in Game.studio.movies)
                foreach (var region in movie.markets)
                {
                    he += movie.books[region][RegionAccounts.HomeVideoPhysical].Total(deal.start, thisMonth, Sums.BALANCE);
                    he += movie.books[region][RegionAccounts.HomeVideoDigital].Total(deal.start, thisMonth, Sums.BALANCE);

                    // This window covers only the two days before the current game time, so the
                    // rate follows recent sales rather than the deal total.
                    recentRevenue += movie.books[region][RegionAccounts.HomeVideoPhysical].Total(thisMonth - new Duration(days: 2), thisMonth, Sums.BALANCE);
                    recentRevenue += movie.books[region][RegionAccounts.HomeVideoDigital].Total(thisMonth - new Duration(days: 2), thisMonth, Sums.BALANCE);
                }
            }
            
            heRevenue?.Set(he);
            particles?.SetEmissionRate(particlesScale.Transform(recentRevenue));
        }
    }
}
