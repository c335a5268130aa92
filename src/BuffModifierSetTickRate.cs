/*
 * Forces its buff's timer tick rate to a fixed factor each tick; for example, 0.5 makes duration
 * and scheduled timers advance at half speed. Buff.Tick resets the rate to 1 first, so the factor
 * lasts only while the modifier is attached.
 */
using System.IO;

public class BuffModifierSetTickRate : BuffModifier {

    private float tickRate_ = 1.0f;

    public BuffModifierSetTickRate() { }
    public BuffModifierSetTickRate(Buff buff, float tickRate, int uid)
        : base(buff, EnumBuffModifierClassId.BuffModifierSetTickRate, uid) {
        tickRate_ = tickRate;
    }

    public override void Apply(float dt, ulong worldTime) {
        if (Buff.Timer != null) {
            Buff.Timer.TickRate = tickRate_;
        }
    }

    public override void Write(BinaryWriter stream) {
        base.Write(stream);
        stream.Write(tickRate_);
    }

    public override void Read(BinaryReader stream, int version) {
        base.Read(stream, version);
        tickRate_ = stream.ReadSingle();
    }
	#region Properties

    public float TickRate { get { return tickRate_; }}
	#endregion
}
