// The module MaskJsInput imports: puts an IMask.js input mask on the input found by its name.
// IMask comes from imask.min.js beside this file (the npm package imask 7.6.1, dist/imask.min.js),
// which sets globalThis.IMask when it runs.
import './imask.min.js';

const masks = new Map();

export function mask(name, mask, isRegExp, definitionsJson, toUpperCase, dotNetRef) {
    const input = document.querySelector(`input[name="${name}"]`);
    if (!input) {
        return;
    }

    const options = { mask: isRegExp ? new RegExp(mask) : mask };
    if (definitionsJson) {
        // Each definition arrives as the text of a regular expression for one character.
        options.definitions = Object.fromEntries(
            Object.entries(JSON.parse(definitionsJson)).map(([key, value]) => [key, typeof value === 'string' ? new RegExp(value) : value]));
    }
    if (toUpperCase) {
        options.prepareChar = ch => ch.toUpperCase();
    }

    const inputMask = globalThis.IMask(input, options);
    inputMask.on('accept', () => dotNetRef.invokeMethodAsync('MaskCommit', {
        value: inputMask.value,
        unMaskedValue: inputMask.unmaskedValue
    }));
    masks.set(name, inputMask);
}

export function updateValue(name, value) {
    const inputMask = masks.get(name);
    if (inputMask && inputMask.value !== value) {
        inputMask.value = value;
    }
}
