/*
 * Handler signature that takes one received Protocol message and returns nothing.
 */
using Protocols;

public delegate void NetMsgProcesser(Protocol netMsg);
