/*
 * Base for server commands: Execute starts the work, and each subclass decides when OnComplete or
 * OnFailed run.
 */
using System;

namespace FurFight.Framework.Server.Commands
{
	public abstract class BaseServerCommand <T, F>
	{
		public Action<T> OnComplete;
		public Action<F> OnFailed;

		public abstract void Execute ();
	}
}
