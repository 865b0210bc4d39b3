/*
 * Contract for resolving matches among given grids, implemented by GameInputProcessor.
 */
using System.Collections.Generic;

public interface IGameInputProcessor
{
	bool ProcessInput (List<Grid> grids, GameEnum.ProcessType processType);
}
