// Stand-in for Apex Utility AI's base types (Apex.AI): context, scorers, actions and scored options.
using System;
using System.Collections.Generic;
using Apex.Serialization;

namespace Apex.AI
{
    public interface IAIContext
    {
    }

    public interface IContextProvider
    {
        IAIContext GetContext(Guid aiId);
    }

    public abstract class ActionBase
    {
        public abstract void Execute(IAIContext context);
    }

    public abstract class ContextualScorerBase
    {
        [ApexSerialization(defaultValue = 0f)]
        public float score;

        public abstract float Score(IAIContext context);
    }

    public abstract class OptionScorerBase<TOption>
    {
        public abstract float Score(IAIContext context, TOption option);
    }

    public struct ScoredOption<TOption>
    {
        public ScoredOption(TOption option, float score)
        {
            this.option = option;
            this.score = score;
        }

        public TOption option { get; }

        public float score { get; }
    }

    // Lets the loader attach option scorers without knowing TOption.
    internal interface IOptionScorerHost
    {
        Type OptionType { get; }

        void AddScorer(object scorer);
    }

    public abstract class ActionWithOptions<TOption> : ActionBase, IOptionScorerHost
    {
        private readonly List<OptionScorerBase<TOption>> optionScorers = new List<OptionScorerBase<TOption>>();

        // The option scorers whose scores are summed per option.
        public IList<OptionScorerBase<TOption>> scorers
        {
            get { return optionScorers; }
        }

        Type IOptionScorerHost.OptionType
        {
            get { return typeof(TOption); }
        }

        void IOptionScorerHost.AddScorer(object scorer)
        {
            optionScorers.Add((OptionScorerBase<TOption>)scorer);
        }

        // The option with the highest summed score (the first one on ties); default when there are none.
        public TOption GetBest(IAIContext context, IList<TOption> options)
        {
            var best = default(TOption);
            var bestScore = float.NegativeInfinity;
            if (options == null)
            {
                return best;
            }
            for (int i = 0; i < options.Count; i++)
            {
                var sum = 0f;
                foreach (var scorer in optionScorers)
                {
                    sum += scorer.Score(context, options[i]);
                }
                if (sum > bestScore)
                {
                    bestScore = sum;
                    best = options[i];
                }
            }
            return best;
        }
    }
}
