using Yarn;
using System.Collections.Generic;
using System.Collections;

namespace Yarn.Analysis
{
    /// <summary>
    /// Represents an object that can perform analysis on a compiled
    /// program, to ensure it makes logical sense and is entirely
    /// reachable.
    /// </summary>
    internal abstract class CompiledProgramAnalyser
    {
        /// <summary>
        /// Obtains a list of Diagnoses by having this 
        /// <see cref="CompiledProgramAnalyser"/> analyse a compiled
        /// <see cref="Program"/>.
        /// </summary>
        /// <param name="program">The <see cref="Program"/> to analyse.</param>
        public abstract void Diagnose(Program program);

        /// <summary>
        /// Gets the Diagnoses that this <see
        /// cref="CompiledProgramAnalyser"/> has generated after
        /// completing its analysis.
        /// </summary>
        /// <returns>The diagnoses.</returns>
        public abstract IEnumerable<Diagnosis> GatherDiagnoses();
    }
}
