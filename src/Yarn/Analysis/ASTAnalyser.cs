/*
 * Base class for analysers that look at a parsed syntax node and return diagnoses.
 */
using System.Collections.Generic;


namespace Yarn.Analysis
{
    internal abstract class ASTAnalyser
    {
        public abstract IEnumerable<Diagnosis> Diagnose(Parser.Node node);
    }

}
