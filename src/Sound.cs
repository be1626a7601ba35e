using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SuperNFK
{
    /// <summary>
    /// Shared signature for stop and tick notifications, both carrying plain EventArgs.
    /// </summary>
    public delegate void StopEventHandler(object sender, EventArgs e);

    public delegate void TickEventHandler(object sender, EventArgs e);
}
