/*
 * Wraps a staff card with particle "pops". XP and RP pops play while the staff member has a task,
 * and idle pops play otherwise. `Set` must run first, because `Update` reads `staff`. Each frame,
 * `Update` refreshes when the seniority or the task id changes, and resets the XP and RP emission
 * rates from the running task.
 */
using Coffee.UIExtensions;
using FuseBox;
using ValdaNo.Data;
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.UI
{
	public class StaffBubbleWidget : MonoBehaviour
	{
		public StaffWidget staffWidget;

		[Space]
		public UIParticle xpPops;
		public Rules.PmoBlock xpPopsScale;

		[Space]
		public UIParticle rpPops;
		public Rules.PmoBlock rpPopsScale;

		[Space]
		public UIParticle idlePops;

		[Space]
		public float staggerTime = 0.3f;
		public float staggerSpread = 0.5f;

		Staff staff;
		string prevSeniorityId;
		string prevTaskId;
		CTS cts;

		public void Set( string staffId )
		{
			staff = StaffSvc.I[staffId];
			Refresh();
		}

		void Update()
		{
			if( staff.seniorityId != prevSeniorityId || GetTaskId() != prevTaskId )
				Refresh();

			RefreshPopsEmission();
		}

		void RefreshPopsEmission()
		{
			// With no running task, the rates are left as they are, since `Refresh` has already
			// turned those pops off.
			var runningTaskId = GetTaskId();
			var rt = TaskSvc.I[runningTaskId];
			if( rt != null )
			{
				PlayerMovie pm = TaskSvc.GetContext( rt ).movie;
				var rp = TaskSvc.GetStaffRp( rt.templateId, staff.id );
				var xp = TaskSvc.GetStaffXp( rt.templateId, pm );
				// XP is the task's staff XP plus its training XP, and both are mapped through the
				// scale blocks to emission rates.
				xp += TaskSvc.GetTrainingXp( rt.templateId, pm );

				xpPops.SetEmissionRate( xpPopsScale.Transform( xp ) );
				rpPops.SetEmissionRate( rpPopsScale.Transform( rp ) );
			}
		}

		void Refresh()
		{
			staffWidget.Set( staff.id );

			//Endless loop protection.
			cts.Cancel();
			var ct = CTS.SrcApp( out cts );

			// The post-increment gives delays of 0, 1 and 2 stagger steps. For example, a 0.3
			// staggerTime gives 0 s, 0.3 s and 0.6 s.
			var stagger = 0;
			var runningTaskId = GetTaskId();
			if( runningTaskId != null )
			{
				xpPops.SetState( true, staggerTime * stagger++, staggerSpread, ct ).Forget();
				rpPops.SetState( true, staggerTime * stagger++, staggerSpread, ct ).Forget();
				idlePops.SetState( false, staggerTime * stagger, staggerSpread, ct ).Forget();
			}
			else
			{
				xpPops.SetState( false, staggerTime * stagger++, staggerSpread, ct ).Forget();
				rpPops.SetState( false, staggerTime * stagger++, staggerSpread, ct ).Forget();
				idlePops.SetState( true, staggerTime * stagger, staggerSpread, ct ).Forget();
			}

			prevSeniorityId = staff.seniorityId;
			prevTaskId = GetTaskId();
		}

		string GetTaskId()
		{
			// The active task wins, and the task fetched with the `true` flag is used only when
			// there is no active task.
			return StaffSvc.I.GetTask( staff.id )?.id ?? StaffSvc.I.GetTask( staff.id, true )?.id;
		}
	}
}
