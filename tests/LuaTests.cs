/*
 * Runs Lua chunks through xLua against RSG promises, a generic asset bundle promise, extension
 * methods and C# arrays, and checks the values each chunk returns. Lua creates a fresh LuaEnv for
 * each call, sets the given globals, runs the chunk and disposes the environment, so no Lua state
 * carries from one test to the next. The chunk's return values come back in order as an object
 * array.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;

public class LuaTests : SceneTest
{
    static object[] Lua(string chunk, params (string name, object value)[] globals)
    {
        using (var env = new LuaEnv())
        {
            foreach (var (name, value) in globals) env.Global.Set(name, value);
            return env.DoString(chunk);
        }
    }

    [Fact]
    public void PromisesSettleThroughTheirCallbacks()
    {
        var r = Lua(@"
local P, log = CS.RSG.Promise, {}
local function add(s) log[#log + 1] = s end
local bare = P()
bare:Progress(function(v) add('progress ' .. v) end)
local chained = bare:Then(function() add('then') end)
chained:Finally(function() add('finally') end)
bare:ReportProgress(0.25)
bare:Resolve()
local failed = P(function(resolve, reject) reject(CS.System.Exception('boom')) end)
local skipped = failed:Then(function() add('skipped') end)
skipped:Catch(function(e) add('catch ' .. e.Message) end)
failed:Then(function() end, function(e) add('onRejected ' .. e.Message) end)
failed:ContinueWith(function() add('continue') end)
failed:Done(function() add('skipped') end, function(e) add('done ' .. e.Message) end)
P(function(resolve) resolve() end):Done(function() add('done') end)
return table.concat(log, ', '), chained.CurState, skipped.CurState");
        // Every handler on failed is attached after it has already rejected, so each one runs at
        // once and the log follows the order of the lines. Then and Done skip their resolve
        // handler on a rejection, which is why 'skipped' never shows.
        Assert.Equal("progress 0.25, then, finally, catch boom, onRejected boom, continue, done boom, done", r[0]);
        // chained resolves once its handler returns. skipped carries failed's rejection on,
        // because its Then has no rejection handler.
        Assert.Equal(new object[] { PromiseState.Resolved, PromiseState.Rejected }, r[1..]);
    }

    [Fact]
    public void AllSequenceAndRaceWaitForTheirPromises()
    {
        var r = Lua(@"
local P, log = CS.RSG.Promise, {}
local function add(s) log[#log + 1] = s end
local a, b = P(), P()
local all = P.All({a, b})
all:Then(function() add('all') end)
local sequence = P.Sequence(function() add('first') return a end, function() add('second') return b end)
P.Race(a, b):Then(function() add('race') end)
a:Resolve()
local midway = tostring(all.CurState) .. ' ' .. tostring(sequence.CurState)
b:Resolve()
local failed = P.All({P(), P.Rejected(CS.System.Exception('lost'))})
local raced = P.Race(P.Rejected(CS.System.Exception('first')), P.Resolved())
return table.concat(log, ', '), midway, sequence.CurState, failed.CurState, raced.CurState");
        // Sequence runs its first function when it is created and the second once a resolves,
        // ahead of Race's handler on a. All waits for b as well, so both are pending at midway.
        // One rejected input rejects All, and Race settles with its first input, which is already
        // rejected.
        Assert.Equal(new object[] { "first, second, race, all", "Pending Pending", PromiseState.Resolved, PromiseState.Rejected, PromiseState.Rejected }, r);
    }

    [Fact]
    public void PromisesAreNamedTrackedAndReportUnhandledRejections()
    {
        var r = Lua(@"
local P = CS.RSG.Promise
P.EnablePromiseTracking = true
local named, settled = P():WithName('load'), P()
local function tracked(p)
  local pending = P.GetPendingPromises()
  for i = 0, pending.Length - 1 do if pending[i].Id == p.Id then return true end end
  return false
end
local before = tracked(settled)
settled:Resolve()
local after = tracked(settled)
P.EnablePromiseTracking = false
local unhandled = {}
local function onUnhandled(sender, args) unhandled[#unhandled + 1] = sender.Name .. ': ' .. args.Exception.Message end
P.UnhandledException('+', onUnhandled)
P.Rejected(CS.System.Exception('lost')):WithName('first'):Done()
P.Resolved():Done()
P.UnhandledException('-', onUnhandled)
P.Rejected(CS.System.Exception('unseen')):Done()
local ok, err = pcall(named.Then, named, 42)
return named.Id ~= settled.Id, named.Name, named.CurState, tracked(named), before, after, table.concat(unhandled, ', '), ok, err");
        // GetPendingPromises returns a zero-based C# array, hence the loop from 0, and resolving
        // settled drops it from that array. Only 'first: lost' is recorded: a resolved promise
        // raises nothing, and 'unseen' is rejected after the handler is removed with '-'.
        Assert.Equal(new object[] { true, "load", PromiseState.Pending, true, true, false, "first: lost", false, "invalid arguments to RSG.Promise.Then!" }, r);
    }

    [Fact]
    public void AssetBundlePromiseHandsOnItsBundle()
    {
        AssetBundle bundle = new AssetBundle { name = "ui" }, other = new AssetBundle { name = "art" };
        var r = Lua(@"
local BundlePromise, got = CS.RSG['Promise`1[UnityEngine.AssetBundle]'], {}
local p = BundlePromise()
p:Then(function(b) got.first = b end)
p:Resolve(bundle)
local q = BundlePromise(function(resolve, reject) resolve(other) end)
BundlePromise.All(p, q):Then(function(bundles) got.count, got.last = bundles.Length, bundles[1] end)
local failed = BundlePromise()
failed:Catch(function(e) got.error = e.Message end)
failed:Reject(CS.System.Exception('missing'))
return got.first, got.count, got.last, got.error, p.CurState", ("bundle", bundle), ("other", other));
        // The generic promise is looked up by its reflection name. bundles[1] is the second array
        // element, other, and the count arrives as 2L because Lua integers come back as long.
        Assert.Equal(new object[] { bundle, 2L, other, "missing", PromiseState.Resolved }, r);
    }

    [Fact]
    public void MapExtensionMethodsAndArrayElementsReachLua()
    {
        var outline = new GameObject("Label").AddComponent<Outline>();
        var r = Lua(@"
local texture2D = CS.UnityEngine.Texture2D(64, 32)
local fit = texture2D:BestFit(100, 100, 0.5, true)
local unity, got = CS.RSG.PromiseUnity()
local returned = unity:ToTexture2D(function(t) got = t end)
unity:Resolve(texture2D)
outline:DOColor(CS.UnityEngine.Color(1, 0, 0, 1), 1):SetOptions(true)
CS.UnityEngine.Engine.Run(1)
local list = CS.System.Collections.Generic['List`1[UnityEngine.Object]']()
list:Add(texture2D)
list:Add(CS.UnityEngine.Font())
list:Add(CS.UnityEngine.Texture2D(8, 8))
local textures = list:ToTextureArray()
local first = textures[0]
textures[1] = CS.UnityEngine.Texture2D(4, 4)
return fit, true, got == texture2D, returned == unity, first == texture2D, textures", ("outline", outline));
        // BestFit keeps the 2:1 shape of the 64 by 32 texture at width 50 and centers it in 100 by
        // 100: (100 - 50) / 2 = 25 and (100 - 25) / 2 = 37.5.
        Assert.Equal(new Rect(25, 37.5f, 50, 25), (Rect)r[0]);
        Assert.Equal(new object[] { true, true, true, true }, r[1..5]);
        // SetOptions(true) limits the tween to alpha, so the outline keeps black RGB and ends with
        // red's alpha of 1.
        Assert.Equal(new Color(0, 0, 0, 1), outline.effectColor);
        var textures = (Texture2D[])r[5];
        // ToTextureArray keeps only the two Texture2D entries of the three. The 4 by 4 width at
        // index 1 shows that the write from Lua reached the C# array.
        Assert.Equal((2, 4), (textures.Length, textures[1].width));
    }
}
